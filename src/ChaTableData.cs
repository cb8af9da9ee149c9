/*
 * Loads the character table from the "datatable" asset bundle, decrypts it with
 * UtilFile.DecryptString and parses it as a JSON list of rows. The list is kept for OpenCount, and
 * each row is also indexed by its INDEX string for the lookups. Start runs Load once, and calling
 * Load again clears the index first. Lookups by number take zero-based positions and add one to
 * reach the INDEX key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Talmeria.Up;

public class ChaTableData : Singleton<ChaTableData>
{
    /// <summary>
    /// 캐릭터 테이블 데이터
    /// </summary>
    public class Data
    {
        public int INDEX;                   
        public string KOREAN_NAME;          
        public string ENGLISH_NAME;         
        public string FILENAME;     
        public string OPEN;
        public string ROUTETYPE;

        public double DUNK_END_TIME_1;      
        public double DUNK_FX_TIME_1;       
        public double DUNK_END_TIME_2; 
        public double DUNK_FX_TIME_2;
        public double DUNK_END_TIME_3; 
        public double DUNK_FX_TIME_3; 
        /// <summary>
        /// Defaults to ENGLISH_NAME for any language other than KOREA; GetName returns an empty
        /// string in that case instead.
        /// </summary>
        public string NAME
        {
            get
            {
                switch(Singleton<FileOption>.Instance.language)
                {
                    case "KOREA": return KOREAN_NAME;
                    case "ENGLISH": return ENGLISH_NAME;
                    default: return ENGLISH_NAME;
                }
            }
        }
    }
    Dictionary<string, Data> m_data = new Dictionary<string, Data>();

    /// <summary>
    /// Parsed list in file order; Unload and Clear only empty m_data, so OpenCount still counts the
    /// last load.
    /// </summary>
    List<Data> m_dataList = new List<Data>();

    /// <summary>
    /// 캐릭터 테이블 데이터 가져오기
    /// </summary>
    /// <returns>캐릭터 정보</returns>
    public Data GetData(int index)
    {
        Data data;

        // Example: GetData(2) looks up key "3", the row whose INDEX is 3; no match gives null.
        var result = m_data.TryGetValue((index + 1).ToString(), out data);

        if (result)
        {
            return data;
        }

        return null;
    }

    /// <summary>
    /// 캐릭터 테이블 데이터 가져오기
    /// </summary>
    /// <returns>캐릭터 정보</returns>
    public Data GetData(string name)
    {
        foreach (KeyValuePair<string, Data> data in m_data)
        {
            // First row, in dictionary enumeration order, whose FILENAME contains name; a null
            // FILENAME throws.
            if (data.Value.FILENAME.Contains(name))
            {
                return data.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 인덱스로 이름 가져오기
    /// </summary>
    /// <param name="index">인덱스</param>
    /// <returns>이름</returns>
    public string GetName(int index)
    {
        Data data;

        var result = m_data.TryGetValue((index + 1).ToString(), out data);

        if (result)
        {
            switch (Singleton<FileOption>.Instance.language)
            {
                case "KOREA": return data.KOREAN_NAME;
                case "ENGLISH": return data.ENGLISH_NAME;
            }
        }

        return String.Empty;
    }

    /// <summary>
    /// 테이블 데이터 개수
    /// </summary>
    public int Count()
    {
        return m_data.Count;
    }

    public int OpenCount()
    {
        int cnt = 0;
        // Counts only the leading run of rows whose OPEN is exactly "True"; for example True,
        // False, True gives 1.
        for (int i = 0; i < m_dataList.Count; i++)
        {
            if (String.Compare(m_dataList[i].OPEN, "True") == 0)
            {
                // 공개 True
                cnt++;
            }
            else
            {
                break;
            }
        }

        return cnt;
    }

    /// <summary>
    /// 테이블 초기화
    /// </summary>
    public void Clear()
    {
        m_data.Clear();
    }

    void Start()
    {
        Load();
    }

    /// <summary>
    /// 테이블 로드하기
    /// </summary>
    public void Load()
    {
        try
        {
            // 데이터 리프레시
            Unload();

            TextAsset asset = Singleton<AssetBundleManager>.Instance.AssetDataTable("datatable", "Character");

            string loadData = UtilFile.DecryptString(asset.text);

            m_dataList = JsonConvert.DeserializeObject<List<Data>>(loadData);

            for (int i = 0; i < m_dataList.Count; i++)
            {
                // INDEX is an int, so each row passes this check; a repeated INDEX makes Add
                // throw, the exception is logged below, and later rows stay unindexed.
                if (!string.IsNullOrEmpty(m_dataList[i].INDEX.ToString()) && !m_dataList[i].INDEX.ToString().ToUpper().Equals("NULL"))
                {
                    m_data.Add(m_dataList[i].INDEX.ToString(), m_dataList[i]);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    /// <summary>
    /// 사용한 자원 반환하기
    /// </summary>
    public void Unload()
    {
        m_data.Clear();
    }
}
