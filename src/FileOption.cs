/*
 * Keeps the language and mute options as JSON in Option.sav and loads them on Start. When the file
 * is missing, unreadable or made on another device, it falls back to English, unmuted defaults and
 * writes those back.
 */
using UnityEngine;
using LitJson;
using Newtonsoft.Json;

public class FileOption : Talmeria.Up.Singleton<FileOption> {

    void Start()
    {
        Load();
    }

    public class Data
    {
        public float ver;
        public string deviceID;
        public string language;
        public bool isMute;
    };

    private const string fileName = "Option.sav";

    Data m_data = new Data();

    public string language
    {
        get
        {
            return m_data.language;
        }

        set
        {
            m_data.language = value;
        }
    }

    public bool isMute
    {
        get
        {
            return m_data.isMute;
        }

        set
        {
            m_data.isMute = value;
        }
    }

    /// <summary>
    /// Writes with a false flag, and Load reads with the same flag.
    /// </summary>
    public void Save()
    {
        string str = Newtonsoft.Json.JsonConvert.SerializeObject(m_data);
        UtilFile.WriteStringToSaveFile(fileName, str, false);
    }

    public void Load()
    {
        if (false == UtilFile.ExistsSave(fileName))
        {
            Init();
            Save();
        }
        else
        {
            try
            {
                string str = UtilFile.ReadStringFromSaveFile(fileName, string.Empty, false);
                m_data = Newtonsoft.Json.JsonConvert.DeserializeObject<Data>(str);
                // A null result or another device's ID resets the options to defaults and saves
                // them.
                if (null == m_data || m_data.deviceID != SystemInfo.deviceUniqueIdentifier)
                {
                    Debug.LogError("Incorrect Save file");
                    Init();
                    Save();
                }

                // The app version is stored on every good load; a version name that is not a plain
                // number gives 0.
                float.TryParse(Talmeria.Up.AndroidVersionCheck.GetAppVersionName(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m_data.ver);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                Init();
                Save();
            }
        }
    }

    /// <summary>
    /// Only deviceID, language and isMute are set here; ver keeps its current value, which is 0 on
    /// a new Data.
    /// </summary>
    void Init()
    {
        if (null == m_data)
        {
            m_data = new Data();
        }



        m_data.deviceID = SystemInfo.deviceUniqueIdentifier;
        m_data.language = "ENGLISH";
        m_data.isMute = false;
    }
}
