/*
 * Loads the gift coin table from an asset bundle, decrypts and parses it, then draws a random coin
 * reward from it. Load fills a lookup keyed by each row's INDEX and a probability array in row
 * order. RandCoin passes that array to Util.RandomSwitch, maps the chosen position to a row and
 * stores its coin for GetCoin.
 */
using UnityEngine;
using System.Collections.Generic;
using Talmeria.Up;
using Newtonsoft.Json;

public class GiftCoinTableData : Singleton<GiftCoinTableData> 
{
	public class Data
	{
		public int				INDEX						= 0;
		public int 				COIN						= 0;
		public float 			PROBABILITY					= 0;
		public float 			PERCENT						= 0;
	}

	private float[] PROBABILITY = null;

	private Dictionary<string, Data> 	m_data			= new Dictionary<string, Data>();
	private List<Data>			   		m_dataList		= new List<Data>();

	private int 			coin					=	0;

	/// <summary>
	/// Takes a zero-based position and looks up key index+1, so GetData(0) returns the row whose
	/// INDEX is 1; returns null when no row has that key.
	/// </summary>
	public Data GetData(int index)
	{
		Data data;
		if(m_data.TryGetValue((index + 1).ToString(), out data))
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

	public void RandCoin()
	{
		int index = Util.RandomSwitch(PROBABILITY);

		Data data = GetData(index);
		// When the drawn position has no row, the reward becomes 0 rather than keeping the
		// previous value.
		if(data == null)
		{
			coin = 0;
		}
		else
		{
			coin = data.COIN;
		}
	}

	public int GetCoin()
	{
		return coin;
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

			// Reset before loading, so if loading fails before the array is rebuilt, RandCoin sees
			// a null array.
			PROBABILITY = null;

			TextAsset asset = AssetBundleManager.Instance.AssetDataTable("datatable", "GiftCoin");

			string jsonStr = UtilFile.DecryptString(asset.text);
			Debug.Log(jsonStr);

			m_dataList = JsonConvert.DeserializeObject<List<Data>>(jsonStr);

			PROBABILITY = new float[m_dataList.Count];

			for(int i = 0; i < m_dataList.Count; i ++)
			{
				if(!string.IsNullOrEmpty(m_dataList[i].INDEX.ToString()) && !m_dataList[i].INDEX.ToString().ToUpper().Equals("NULL"))
				{
					// A repeated INDEX makes Add throw; the catch below logs it, and later rows
					// are not loaded.
					m_data.Add(m_dataList[i].INDEX.ToString(), m_dataList[i]);

					PROBABILITY[i] = m_dataList[i].PROBABILITY;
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
