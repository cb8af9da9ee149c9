/*
 * Gathers language names and saves them as a JSON array of objects with a LANGUAGE key to
 * Language.bytes; Save keeps the list, and Clear empties it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 데이터 변환 => 확인용
/// </summary>
public class LanguageConverter
{
    public class Data
    {
        public string LANGUAGE;
    }

    const string saveFileName = "Assets/BundleData/DataTable/Language.bytes";

    List<Data> m_data = new List<Data>();

    public void SetData(Data data)
    {
        // Skips empty entries and the text NULL in any letter case, such as "null" or "Null",
        // logging the rejected value.
        if(string.IsNullOrEmpty(data.LANGUAGE) || data.LANGUAGE.ToUpper().Equals("NULL"))
        {
            Debug.Log("LANGUAGE IsNullOrEmpty or NULL : " + data.LANGUAGE);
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
