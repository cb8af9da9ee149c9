/*
 * Collects UI text rows, each an INDEX with KOREA and ENGLISH strings, and saves them as a JSON
 * array to UIText.bytes; rows with a negative INDEX are dropped, and Save writes without logging
 * or clearing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 데이터 변환 => 확인용
/// </summary>
public class UITextConverter
{
    public class Data
    {
        public int INDEX;
        public string KOREA;
        public string ENGLISH;
    }

    const string saveFileName = "Assets/BundleData/DataTable/UIText.bytes";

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

        UtilFile.WriteStringToSaveFile(saveFileName, jsonData, true);
    }
}
