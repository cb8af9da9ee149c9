/*
 * Loads the background table from the "Background" data asset, passed through
 * UtilFile.DecryptString and JSON, into a list kept in file order and a dictionary keyed by INDEX
 * text. OpenCount reads the list, and the lookups read the dictionary. Load empties the dictionary
 * first, so calling it again rebuilds it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BackgroundTableData : Talmeria.Up.Singleton<BackgroundTableData>
{
	public class Data
	{
		public int INDEX;
		public string KOREAN_NAME;
		public string ENGLISH_NAME;
		public string FILENAME;
		public string OPEN;
		public string ROUTETYPE;
		public List<string> NEEDBALL = new List<string> ();
	}
	
	private Dictionary<string, Data> m_data = new Dictionary<string, Data>();
	
	private List<Data> m_dataList = new List<Data> ();
	
	public Data GetData(int index)
	{
		Data data;
		// Keys are INDEX strings, while callers pass a zero-based index, so index 0 looks up the
		// row whose INDEX is 1.
		bool success = m_data.TryGetValue((index+1).ToString(), out data);
		
		if(success){
			return data;
		}
		
		return null;
	}

	public string GetName(int index)
	{
		Data data;
		bool success = m_data.TryGetValue((index+1).ToString(), out data);
		
		if(success){
			// Any language other than KOREA or ENGLISH falls through to the empty string, the same
			// result as a missing row.
			switch (Talmeria.Up.Singleton<FileOption>.Instance.language) {
			case "KOREA":
				return data.KOREAN_NAME;
			case "ENGLISH":
				return data.ENGLISH_NAME;
			}
		}
		
		return string.Empty;
	}

	public Data GetData(string name)
	{
		foreach (KeyValuePair<string, Data> row in m_data) {
			// Substring match: returns the first row met during dictionary enumeration whose
			// FILENAME contains name.
			if( row.Value.FILENAME.Contains(name) ) {
				return row.Value;
			}
		}
		
		return null;
	}

	public int Count()
	{
		return m_data.Count;
	}

	public int OpenCount()
	{
		int cnt = 0;
		for (int i = 0; i < m_dataList.Count; i++) {
			// Counts only the leading run of open rows: OPEN values True, True, False, True give
			// 2.
			if(string.Compare(m_dataList[i].OPEN, "True") == 0)
			{
				cnt++;
			}
			else
			{
				break;
			}
		}
		return cnt;
	}
	
	public void Clear()
	{
		m_data.Clear();
	}
	
	void Start()
	{
		Load ();
	}
	
	public void Load()
	{
		try
		{
			Unload();
			
			TextAsset asset = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetDataTable("datatable", "Background");
			string dataAsJson = UtilFile.DecryptString(asset.text);
			Debug.Log (dataAsJson);
			m_dataList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Data>>(dataAsJson);
			
			for(int i=0;i<m_dataList.Count;i++){
				if(!String.IsNullOrEmpty(m_dataList[i].INDEX.ToString()) && !m_dataList[i].INDEX.ToString().ToUpper().Equals("NULL")){
					// A repeated INDEX makes Add throw; the catch below logs it, and rows after it
					// are left out of the dictionary.
					m_data.Add(m_dataList[i].INDEX.ToString(), m_dataList[i]);
				}
			}
		}
		catch(Exception e)
		{
			Debug.LogError (e);
		}
	}
	
	public void Unload()
	{
		m_data.Clear();
	}
}
