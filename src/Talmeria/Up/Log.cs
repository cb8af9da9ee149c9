/*
 * Singleton logger: the static Msg, Warning and Error forward to Write, which writes to Unity's
 * console at the matching level when any target flag is set.
 */
using UnityEngine;

namespace Talmeria.Up
{
	public class Log : Singleton<Log>
	{
		public enum LogLevel
		{
			NORMAL,
			WARNING,
			ERROR
		}

		public bool LOG_TARGET_CONSOLE;
		public bool LOG_TARGET_FILE;
		public bool LOG_TARGET_SERVER;

		//Singleton
		public static void Msg(string msg)
		{
			Singleton<Log>.Instance.Write(LogLevel.NORMAL, msg);			
		}
		
		public static void Warning(string msg)
		{
			Singleton<Log>.Instance.Write(LogLevel.WARNING, msg);			
		}

		public static void Error(string msg)
		{
			Singleton<Log>.Instance.Write(LogLevel.ERROR, msg);			
		}

		protected override void Awake()
		{
			base.Awake();
			
			// Only the instance that is the singleton clears the flags, so logging stays off until
			// something sets one afterwards.
			if(this == Singleton<Log>.instance_) {
				LOG_TARGET_CONSOLE = false;
				LOG_TARGET_FILE = false;
				LOG_TARGET_SERVER = false;
			}
		}

		public void Write(LogLevel logLv, string msg)
		{
			// Whichever flag is set, output goes only to the Debug console.
			if(LOG_TARGET_CONSOLE || LOG_TARGET_FILE || LOG_TARGET_SERVER)
			{
				switch(logLv){
				case LogLevel.NORMAL:
					Debug.Log(msg);
					break;
				case LogLevel.WARNING:
					Debug.LogWarning(msg);
					break;
				case LogLevel.ERROR:
					Debug.LogError(msg);
					break;
				}
			}
		}
	}
}
