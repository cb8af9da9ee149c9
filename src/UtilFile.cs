/*
 * Static helpers that read and write bytes or text under two per-platform roots, a documents area
 * and a save area. Text is encrypted on write and decrypted on read through SecurityManager unless
 * the flag is false. The read flag must match how the file was written. Reads of a missing file
 * return null bytes or the given default string.
 */
using UnityEngine;
using System.IO;

public class UtilFile
{
	public static bool ExistsSave(string filename)
	{
		string path = PathForSaveFile(filename);
		Debug.Log("path : " + path);
		return File.Exists(path);
	}

	public static bool ExistsData(string filename)
	{
		string path = PathForDocumentsFile(filename);
		return File.Exists(path);
	}

	private static void WriteBytes(string path, byte[] byteData)
	{
		// FileMode.Create replaces any existing file, so each write overwrites the whole contents.
		FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
		file.Seek(0, SeekOrigin.Begin);
		file.Write(byteData, 0, byteData.Length);
		file.Close();
	}

	public static void WriteByteArrayToDataFile(string filename, byte[] byteData)
	{
		WriteBytes(PathForDocumentsFile(filename), byteData);
	}

	public static void WriteByteArrayToSaveFile(string filename, byte[] byteData)
	{
		WriteBytes(PathForSaveFile(filename), byteData);
	}

	private static byte[] ReadBytes(string path)
	{
		byte[] buffer = null;
		// Returns null, not an empty array, when the file does not exist.
		if(File.Exists(path))
		{
			FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
			buffer = new byte[file.Length];
			file.Read(buffer, 0, buffer.Length);
			file.Close();
		}
		return buffer;
	}

	public static byte[] ReadByteArrayFromDataFile(string filename)
	{
		return ReadBytes(PathForDocumentsFile(filename));
	}

	public static byte[] ReadByteArrayFromSaveFile(string filename)
	{
		return ReadBytes(PathForSaveFile(filename));
	}

	private static void WriteText(string path, string str, bool isEncrypt)
	{
		FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
		StreamWriter writer = new StreamWriter(file);
		if(isEncrypt)
		{
			writer.Write(SecurityManager.Instance.EncryptString(str));
		}
		else
		{
			writer.Write(str);
		}
		writer.Close();
		file.Close();
	}

	public static void WriteStringToDataFile(string filename, string str, bool isEncrypt = true)
	{
		WriteText(PathForDocumentsFile(filename), str, isEncrypt);
	}

	public static void WriteStringToSaveFile(string filename, string str, bool isEncrypt = true)
	{
		WriteText(PathForSaveFile(filename), str, isEncrypt);
	}

	private static string ReadText(string path, string defaultString, bool isDecrypt)
	{
		if(!File.Exists(path))
		{
			return defaultString;
		}

		FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
		StreamReader reader = new StreamReader(file);
		string text = reader.ReadToEnd();
		reader.Close();
		file.Close();

		if(isDecrypt)
		{
			text = SecurityManager.Instance.DecryptString(text);
		}

		// Falls back to the default if decryption yields null.
		return text ?? defaultString;
	}

	/// <summary>
	/// isDecrypt defaults to true, so files written with isEncrypt false must be read with false.
	/// </summary>
	public static string ReadStringFromSaveFile(string filename, string defaultString = "", bool isDecrypt = true)
	{
		return ReadText(PathForSaveFile(filename), defaultString, isDecrypt);
	}

	public static string ReadStringFromDataFile(string filename, string defaultString = "", bool isDecrypt = true)
	{
		return ReadText(PathForDocumentsFile(filename), defaultString, isDecrypt);
	}

	public static string PathForDocumentsFile(string filename)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Drops the last five characters of dataPath, then the last remaining path segment,
			// and appends Documents.
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(Path.Combine(path, "Documents"), filename);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			// Uses the parent of persistentDataPath plus a files folder; the save path builds the
			// same path on Android.
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			path = Path.Combine(path, "files");
			return Path.Combine(path, filename);
		}

		// Other platforms use the folder that contains dataPath.
		string dataPath = Application.dataPath;
		dataPath = dataPath.Substring(0, dataPath.LastIndexOf('/'));
		return Path.Combine(dataPath, filename);
	}

	public static string PathForSaveFile(string filename)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Save files on iOS sit in the parent of temporaryCachePath.
			string path = Application.temporaryCachePath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			string path = Application.persistentDataPath;
			Debug.Log("persistentDataPath : " + Application.persistentDataPath);
			path = path.Substring(0, path.LastIndexOf('/'));
			path = Path.Combine(path, "files");
			Debug.Log("Android");
			return Path.Combine(path, filename);
		}

		string dataPath = Application.dataPath;
		dataPath = dataPath.Substring(0, dataPath.LastIndexOf('/'));
		return Path.Combine(dataPath, filename);
	}

	public static string DecryptString(string encryptString)
	{
		// Logs when the SecurityManager singleton is missing before delegating decryption to it.
		if(SecurityManager.Instance == null)
		{
			Debug.Log("null == SecurityManager.Instance");
		}

		return SecurityManager.Instance.DecryptString(encryptString);
	}
}
