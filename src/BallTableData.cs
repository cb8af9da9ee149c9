/*
 * Loads the ball table from the "datatable" asset bundle, decrypts it with UtilFile.DecryptString
 * and parses it as a JSON list of rows. Load keeps that list for OpenCount, indexes rows by their
 * INDEX string for the lookups, builds a probability array from the leading open rows and collects
 * store ids. Start runs Load once, and Load can run again because it first resets the index, the
 * array and the store ids. Lookups by number take zero-based positions and add one to reach the
 * INDEX key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Talmeria.Up;

public class BallTableData : Singleton<BallTableData>
{
    /// <summary>
    /// 공 테이블 데이터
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
        /// <summary>
        /// Falls back to ENGLISH_NAME for any language other than KOREA, unlike GetName, which
        /// returns an empty string then.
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
        /// <summary>
        /// Always gives the Android id; STORE_ID_IOS is not read here.
        /// </summary>
        public string STORE_ID
        {
            get
            {
                return STORE_ID_AND;
            }
        }
    }
    
    /// <summary>
    /// 확률 값 배열
    /// </summary>
    public float[] PROBABILITY;

    /// <summary>
    /// Filled by Load with each row's STORE_ID that is neither empty nor NULL in any letter case,
    /// in table order.
    /// </summary>
    public List<string> STORE_IDS = new List<string>();

    private Dictionary<string, Data> m_data = new Dictionary<string, Data>();
    /// <summary>
    /// Parsed list in file order; Unload and Clear do not empty it, so OpenCount still reflects the
    /// last load.
    /// </summary>
    private List<Data> m_dataList = new List<Data>();

    /// <summary>
    /// 공 테이블 데이터 가져오기
    /// </summary>
    /// <returns>공 정보</returns>
    public Data GetData(int index)
    {
        Data data;

        // Example: GetData(0) looks up key "1", the row whose INDEX is 1; a missing key returns
        // null.
        var result = m_data.TryGetValue((index + 1).ToString(), out data);

        if (result)
        {
            return data;
        }

        return null;
    }

    /// <summary>
    /// 공 테이블 데이터 가져오기
    /// </summary>
    /// <returns>공 정보</returns>
    public Data GetData(string name)
    {
        foreach(KeyValuePair<string, Data> data in m_data)
        {
            // Returns the first row, in dictionary enumeration order, whose FILENAME contains name
            // as a substring; a null FILENAME throws.
            if(data.Value.FILENAME.Contains(name))
            {
                return data.Value;
            }
        }
        return null;
    }

    public Data GetDataStoreID(string STORE_ID)
    {
        foreach (KeyValuePair<string, Data> data in m_data)
        {
            if (data.Value.STORE_ID_AND.Contains(STORE_ID))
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
            // Any language other than KOREA or ENGLISH falls through to String.Empty, as does a
            // missing index.
            switch (Singleton<FileOption>.Instance.language)
            {
                case "KOREA": return data.KOREAN_NAME;
                case "ENGLISH": return data.ENGLISH_NAME;
            }
        }

        return String.Empty;
    }

    /// <summary>
    /// 테이블 초기화
    /// </summary>
    public void Clear()
    {
        m_data.Clear();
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
        // Counts only the unbroken run of rows from the start whose OPEN is exactly "True"; the
        // first other value ends the count.
        for (int i = 0; i < m_dataList.Count;i++)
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
            // Reset here so a table with no leading open rows, or a load that fails early, leaves
            // it null.
            PROBABILITY = null;
            STORE_IDS.Clear();

            TextAsset asset = Singleton<AssetBundleManager>.Instance.AssetDataTable("datatable", "Ball");

            string loadData = UtilFile.DecryptString(asset.text);
            Debug.Log(loadData);

            m_dataList = JsonConvert.DeserializeObject<List<Data>>(loadData);
            
            // P For 배열 갯수 확인
            int openCnt = 0;
            // Same prefix count as OpenCount. Example: OPEN values True, True, False, True give 2,
            // so PROBABILITY holds rows 0 and 1 and the fourth row is left out.
            for (int i = 0; i < m_dataList.Count; i++)
            {
                if (String.Compare(m_dataList[i].OPEN, "True") == 0)
                {
                    // 공개 True
                    openCnt++;
                }
                else
                {
                    break;
                }
            }

            if(openCnt > 0)
            {
                PROBABILITY = new float[openCnt];
            }

            for (int i = 0; i < m_dataList.Count; i++)
            {
                // INDEX is an int, so its string form is never empty or NULL and each row reaches
                // Add; a repeated INDEX makes Add throw, the catch logs it, and later rows are not
                // indexed.
                if (!string.IsNullOrEmpty(m_dataList[i].INDEX.ToString()) && !m_dataList[i].INDEX.ToString().ToUpper().Equals("NULL"))
                {
                    m_data.Add(m_dataList[i].INDEX.ToString(), m_dataList[i]);

                    // openCnt > i keeps the write inside the array; rows below openCnt are exactly
                    // the leading open rows, so each slot matches its row position.
                    if (String.Compare(m_dataList[i].OPEN, "True") == 0 && openCnt > i)
                    {
                        PROBABILITY[i] = m_dataList[i].PROBABILITY;
                    }
                    
                }

                if (!string.IsNullOrEmpty(m_dataList[i].STORE_ID) && !m_dataList[i].STORE_ID.ToUpper().Equals("NULL"))
                {
                    STORE_IDS.Add(m_dataList[i].STORE_ID);
                }
            }
        }
        catch (Exception ex)
        {
            // A missing asset, bad JSON or duplicate key ends here, keeping whatever was built
            // before the exception.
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
