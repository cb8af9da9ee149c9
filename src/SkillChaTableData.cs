/*
 * Loads the skill character table from an asset bundle and keys each row by its INDEX.
 * GetData(int) and GetName take a zero-based position and add one to reach that key.
 * GetData(string) searches rows by file name. Names are chosen by the language in FileOption.
 */
using UnityEngine;
using System.Collections.Generic;
using Talmeria.Up;
using Newtonsoft.Json;

public class SkillChaTableData : Singleton<SkillChaTableData> 
{
	public class Data
	{
		public int				INDEX							= 0;
		public string			KOREAN_NAME;
		public string			ENGLISH_NAME;
		public string 			FILENAME;
		public int 				COST_COIN 						= 0;
		public double 			DUNK_END_TIME_1 				= 0;
		public double 			DUNK_FX_TIME_1 					= 0;
		public double 			DUNK_END_TIME_2 				= 0;
		public double 			DUNK_FX_TIME_2 					= 0;

		public string NAME
		{
			get 
			{
				// Any language other than KOREA, including an unknown one, yields the English
				// name.
				switch(FileOption.Instance.language)
				{
				case "KOREA":
					return KOREAN_NAME;
				case "ENGLISH":
					return ENGLISH_NAME;
				default:
					return ENGLISH_NAME;
				}
			}
		}
	}

	private Dictionary<string, Data> 	m_data			= new Dictionary<string, Data>();
	private List<Data>			   		m_dataList		= new List<Data>();

	public Data GetData(int index)
	{
		Data data;
		if(m_data.TryGetValue((index + 1).ToString(), out data))
		{
			return data;
		}
		return null;
	}

	public Data GetData(string name)
	{
		// Returns the first enumerated row whose FILENAME contains name as a substring, so a short
		// name can match several rows; a row with no FILENAME throws here.
		foreach(KeyValuePair<string, SkillChaTableData.Data> d in m_data)
		{
			if(d.Value.FILENAME.Contains(name))
			{
				return d.Value;
			}
		}

		return null;
	}

	public string GetName(int index)
	{
		Data data;
		if(m_data.TryGetValue((index + 1).ToString(), out data))
		{
			// Unlike the NAME property, an unrecognised language falls through to the empty string
			// below.
			switch(FileOption.Instance.language)
			{
			case "KOREA":
				return data.KOREAN_NAME;
			case "ENGLISH":
				return data.ENGLISH_NAME;
			}
		}

		// Also returned when no row has key index+1.
		return string.Empty;
	}

	public int Count()
	{
		return m_data.Count;
	}

	public void Clear()
	{
		m_data.Clear();
	}

	private void Start()
	{
		Load();
	}

	public void Load()
	{
		try
		{
			Unload();

			TextAsset asset = AssetBundleManager.Instance.AssetDataTable("datatable", "SkillCharacter");

			string jsonStr = UtilFile.DecryptString(asset.text);

			m_dataList = JsonConvert.DeserializeObject<List<Data>>(jsonStr);

			for(int i = 0; i < m_dataList.Count; i ++)
			{
				if(!string.IsNullOrEmpty(m_dataList[i].INDEX.ToString()) && !m_dataList[i].INDEX.ToString().ToUpper().Equals("NULL"))
				{
					// A duplicate INDEX makes Add throw; the catch logs it and stops loading the
					// remaining rows.
					m_data.Add(m_dataList[i].INDEX.ToString(), m_dataList[i]);
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e);
		}
	}

	public void Unload()
	{
		m_data.Clear();
	}
}
