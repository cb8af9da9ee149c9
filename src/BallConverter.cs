/*
 * Collects ball table rows and writes them to Ball.bytes as one JSON array. SetData logs and drops
 * rows with a negative INDEX, Save serializes everything gathered so far and logs the JSON length,
 * and Clear empties the list; Save removes nothing, so a second Save rewrites the same rows.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 데이터 변환 => 확인용
/// </summary>
public class BallConverter
{
    /// <summary>
    /// Field names become the JSON keys; BallTableData.Data declares the same fields, so saved rows
    /// deserialize into it by name.
    /// </summary>
    public class Data
    {
        public int INDEX;
        public string KOREAN_NAME;
        public string ENGLISH_NAME;
        public string FILENAME;
        public string OPEN;
        public string ROUTETYPE;
        public float PROBABILITY;
        public float PERCENT;
        public string CASH_VALUE;
        public string STORE_ID_IOS;
        public string STORE_ID_AND;
        public string TAIL_SCORE_10;
        public string TAIL_SCORE_20;
        public string TAIL_SCORE_40;
        public string TAIL_SCORE_60;
    }

    const string saveFileName = "Assets/BundleData/DataTable/Ball.bytes";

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
