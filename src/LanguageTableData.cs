/*
 * Loads the language list from an asset bundle and keys each row by its position in the file. A
 * row whose LANGUAGE is empty or reads NULL in any case is skipped, but later rows keep their
 * positions.
 */
using UnityEngine;
using System.Collections.Generic;
using Talmeria.Up;
using Newtonsoft.Json;

public class LanguageTableData : Singleton<LanguageTableData> 
{
	public class Data
	{
		public string			LANGUAGE;
	}

	private Dictionary<string, Data> 	m_data			= new Dictionary<string, Data>();
	private List<Data>			   		m_dataList		= new List<Data>();

	public Data GetData(int index)
	{
		Data data;
		// Index is the zero-based row position with no offset: for rows KOREA, NULL, ENGLISH the
		// keys are 0 and 2, and GetData(1) returns null.
		if(m_data.TryGetValue(index.ToString(), out data))
		{
			return data;
		}
		return null;
	}

	public void Clear()
	{
		m_data.Clear();
	}

	public int Count()
	{
		return m_data.Count;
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

			TextAsset asset = AssetBundleManager.Instance.AssetDataTable("datatable", "Language");

			string jsonStr = UtilFile.DecryptString(asset.text);

			m_dataList = JsonConvert.DeserializeObject<List<Data>>(jsonStr);

			for(int i = 0; i < m_dataList.Count; i ++)
			{
				// A row with no LANGUAGE value throws here; the catch logs it and rows after it
				// are not loaded.
				if(!string.IsNullOrEmpty(m_dataList[i].LANGUAGE.ToString()) && !m_dataList[i].LANGUAGE.ToString().ToUpper().Equals("NULL"))
				{
					m_data.Add(i.ToString(), m_dataList[i]);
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
