/*
 * Collects skill character rows, with names, file name, coin cost and two pairs of dunk timings,
 * and writes them as a JSON array to SkillCharacter.bytes. SetData drops a row with a negative
 * INDEX; Save logs the JSON length and writes every stored row without clearing them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 데이터 변환 => 확인용
/// </summary>
public class SkillChaConverter
{
    public class Data
    {
        public int INDEX;
        public string KOREAN_NAME;
        public string ENGLISH_NAME;
        public string FILENAME;
        public int COST_COIN;
        public double DUNK_END_TIME_1;
        public double DUNK_FX_TIME_1;
        public double DUNK_END_TIME_2;
        public double DUNK_FX_TIME_2;
    }

    const string saveFileName = "Assets/BundleData/DataTable/SkillCharacter.bytes";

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
