/*
 * Collects gift coin rows, each a coin amount with its probability and percent, and saves them as
 * a JSON array to GiftCoin.bytes. SetData drops rows with a negative INDEX; Save writes all stored
 * rows and logs the JSON length but keeps them, so Clear resets between sets.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 데이터 변환 => 확인용
/// </summary>
public class GiftCoinConverter
{
    public class Data
    {
        public int INDEX;
        public int COIN;
        public float PROBABILITY;
        public float PERCENT;
    }

    const string saveFileName = "Assets/BundleData/DataTable/GiftCoin.bytes";

    List<Data> m_data = new List<Data>();

    public void SetData(Data data)
    {
        if (data.INDEX < 0)
        {
            Debug.Log("data.index < 0");
            return;
        }

        m_data.Add(data);
    }

    public void Clear()
    {
        m_data.Clear();
    }

    public void Save()
    {
        string jsonData = JsonConvert.SerializeObject(m_data);

        Debug.Log("save=" + jsonData.Length);

        UtilFile.WriteStringToSaveFile(saveFileName, jsonData, true);
    }
}
