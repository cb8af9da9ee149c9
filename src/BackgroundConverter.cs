/*
 * Collects background table rows in memory and writes them as one JSON array to a fixed .bytes
 * path. SetData drops rows with a negative INDEX, Save writes every stored row, and Save does not
 * clear them, so Clear is needed before gathering another set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 데이터 변환 => 확인용
/// </summary>
public class BackgroundConverter
{
    public class Data
    {
        public int INDEX;
        public string KOREAN_NAME;
        public string ENGLISH_NAME;
        public string FILENAME;
        public string OPEN;
        public string ROUTETYPE;
        /// <summary>
        /// Starts as an empty list, so a row that never fills it serializes as [] rather than null.
        /// </summary>
        public List<string> NEEDBALL = new List<string>();
    }

    const string saveFileName = "Assets/BundleData/DataTable/Background.bytes";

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
