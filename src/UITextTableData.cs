/*
 * Loads UI text strings from Resources, decrypts and parses them, and keys each row by its INDEX.
 * While loading it turns every two-character /n sequence in both languages into a line break.
 * GetNotice then returns the text for the current FileOption language.
 */
using UnityEngine;
using System.Collections.Generic;
using Talmeria.Up;
using Newtonsoft.Json;

public class UITextTableData : Singleton<UITextTableData> 
{
	public class Data
	{
		public int			INDEX					= 0;
		public string 		KOREA;
		public string 		ENGLISH;

		public string NOTICE
		{
			get 
			{
				switch(FileOption.Instance.language)
				{
				case "KOREA":
					return KOREA;
				case "ENGLISH":
					return ENGLISH;
				default:
					// Unknown languages fall back to the Korean text.
					return KOREA;
				}
			}
		}
	}

	private Dictionary<string, Data> 	m_data			= new Dictionary<string, Data>();
	private List<Data>			   		m_dataList		= new List<Data>();

	public string GetNotice(int index)
	{
		Data data;
		// Uses the index as the key directly, with no +1 offset; missing rows yield an empty
		// string.
		if(m_data.TryGetValue(index.ToString(), out data))
		{
			return data.NOTICE;
		}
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

			TextAsset asset = Resource.Instance.Load<TextAsset>("UIText");

			string jsonStr = UtilFile.DecryptString(asset.text);

			m_dataList = JsonConvert.DeserializeObject<List<Data>>(jsonStr);

			for(int i = 0; i < m_dataList.Count; i ++)
			{
				if(!string.IsNullOrEmpty(m_dataList[i].INDEX.ToString()) && !m_dataList[i].INDEX.ToString().ToUpper().Equals("NULL"))
				{
					// The rows are edited in place, so m_dataList also holds the converted text; a
					// row with no KOREA or ENGLISH text throws and stops the load.
					string replaceStr = m_dataList[i].KOREA.Replace("/n", "\n");
					m_dataList[i].KOREA = replaceStr;

					replaceStr = m_dataList[i].ENGLISH.Replace("/n", "\n");
					m_dataList[i].ENGLISH = replaceStr;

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
