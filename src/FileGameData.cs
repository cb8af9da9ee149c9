/*
 * Keeps the player's lasting progress in one Data object saved as JSON in SaveData.sav. This
 * includes selected and owned items, best scores, coins, buffs and skill counts. Start loads the
 * file, and a missing or unreadable file, or one from another device, is replaced with defaults
 * from Init and written back. A loaded file passes through VersionUpdate, which migrates older
 * data step by step before saving. Properties read and write the Data object directly, so nothing
 * reaches disk until Save runs; Update also calls Save when a buff expires.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;
using System;

public class FileGameData : Talmeria.Up.Singleton<FileGameData> {

    /// <summary>
    /// Until Start runs, the properties return a new Data with zeros and empty lists.
    /// </summary>
    void Start()
    {
        Load();
    }

    /// <summary>
    /// Serialized as a whole by Json.NET. Every public field is written to the file and read back,
    /// and Init resets each of them.
    /// </summary>
    public class Data
    {
        public float ver;
        public string deviceID;
        public string currentCharacter;
        public string currentBackground;
        public string currentBall;

        public int challengeBestScore;
        public int timeAttackBestScore;
        public int coin;

        public DateTime NextGiftTime; 

        public List<string> ownBallList = new List<string>();
        public List<string> ownBackgroundList = new List<string>();
        public List<string> BackgroundOpenReadyList = new List<string>();
        public List<string> ownCharacterList = new List<string>();
        public Dictionary<string, bool> SuccessAchievement = new Dictionary<string, bool>();

        public List<string> buyBallList = new List<string>();

        public int dunkCount;
        // 바람 무시 버프
        public bool windBreakBuff;
        /// <summary>
        /// Buff end time. Update clears windBreakBuff and saves once this time is reached;
        /// coinIncreaseBuffTime works the same way.
        /// </summary>
        public DateTime windBreakBuffTime;
        // 코인 증가 버프
        public bool coinIncreaseBuff;
        public DateTime coinIncreaseBuffTime;
        /// <summary>
        /// Count per skill character key. Init and the migrations seed center_male with 10 and
        /// center_female with 0.
        /// </summary>
        public Dictionary<string, int> ownSkillCount = new Dictionary<string, int>();
        public string selectSkillCha;
        public Dictionary<string, bool> CanTutorialView = new Dictionary<string, bool>();

        public bool bAutoGoogleLogin = false;
        public bool bFirstGoogleLogin = true;
    };
    
    private const string fileName = "SaveData.sav";

    /// <summary>
    /// The single holder of saved state; Load replaces it with the deserialized object.
    /// </summary>
    Data m_data = new Data();

    public string currentCharacter
    {
        get
        {
            return m_data.currentCharacter;
        }

        set
        {
            m_data.currentCharacter = value;
        }
    }

    public string currentBackground
    {
        get
        {
            return m_data.currentBackground;
        }

        set
        {
            m_data.currentBackground = value;
        }
    }

    public string currentBall
    {
        get
        {
            return m_data.currentBall;
        }

        set
        {
            m_data.currentBall = value;
        }
    }

    public int challengeBestScore
    {
        get
        {
            return m_data.challengeBestScore;
        }

        set
        {
            m_data.challengeBestScore = value;
        }
    }

    public int timeAttackBestScore
    {
        get
        {
            return m_data.timeAttackBestScore;
        }

        set
        {
            m_data.timeAttackBestScore = value;
        }
    }

    public int coin
    {
        get
        {
            return m_data.coin;
        }

        set
        {
            m_data.coin = value;
        }
    }

    public DateTime NextGiftTime
    {
        get
        {
            return m_data.NextGiftTime;
        }

        set
        {
            m_data.NextGiftTime = value;
        }
    }

    /// <summary>
    /// List and dictionary setters replace the stored reference instead of copying into it.
    /// </summary>
    public List<string> ownBallList
    {
        get
        {
            return m_data.ownBallList;
        }

        set
        {
            m_data.ownBallList = value;
        }
    }

    public List<string> buyBallList
    {
        get
        {
            return m_data.buyBallList;
        }

        set
        {
            m_data.buyBallList = value;
        }
    }

    public List<string> ownBackgroundList
    {
        get
        {
            return m_data.ownBackgroundList;
        }

        set
        {
            m_data.ownBackgroundList = value;
        }
    }

    public List<string> ownCharacterList
    {
        get
        {
            return m_data.ownCharacterList;
        }

        set
        {
            m_data.ownCharacterList = value;
        }
    }

    public List<string> BackgroundOpenReadyList
    {
        get
        {
            return m_data.BackgroundOpenReadyList;
        }

        set
        {
            m_data.BackgroundOpenReadyList = value;
        }
    }

    public Dictionary<string, bool> SuccessAchievement
    {
        get
        {
            return m_data.SuccessAchievement;
        }

        set
        {
            m_data.SuccessAchievement = value;
        }
    }

    public int dunkCount
    {
        get
        {
            return m_data.dunkCount;
        }

        set
        {
            m_data.dunkCount = value;
        }
    }

    public bool windBreakBuff
    {
        get
        {
            return m_data.windBreakBuff;
        }

        set
        {
            m_data.windBreakBuff = value;
        }
    }

    public DateTime windBreakBuffTime
    {
        get
        {
            return m_data.windBreakBuffTime;
        }

        set
        {
            m_data.windBreakBuffTime = value;
        }
    }

    public bool coinIncreaseBuff
    {
        get
        {
            return m_data.coinIncreaseBuff;
        }

        set
        {
            m_data.coinIncreaseBuff = value;
        }
    }

    public DateTime coinIncreaseBuffTime
    {
        get
        {
            return m_data.coinIncreaseBuffTime;
        }

        set
        {
            m_data.coinIncreaseBuffTime = value;
        }
    }

    public Dictionary<string, int> ownSkillCount
    {
        get
        {
            return m_data.ownSkillCount;
        }

        set
        {
            m_data.ownSkillCount = value;
        }
    }

    public string selectSkillCha
    {
        get
        {
            return m_data.selectSkillCha;
        }

        set
        {
            m_data.selectSkillCha = value;
        }
    }

    public Dictionary<string, bool> CanTutorialView
    {
        get
        {
            return m_data.CanTutorialView;
        }

        set
        {
            m_data.CanTutorialView = value;
        }
    }

    public bool bAutoGoogleLogin
    {
        get
        {
            return m_data.bAutoGoogleLogin;
        }

        set
        {
            m_data.bAutoGoogleLogin = value;
        }
    }

    public bool bFirstGoogleLogin
    {
        get
        {
            return m_data.bFirstGoogleLogin;
        }

        set
        {
            m_data.bFirstGoogleLogin = value;
        }
    }

    /// <summary>
    /// Checks both buffs every frame. Once an end time is at or before now, that flag is cleared
    /// and saved at once, and since the flag is then false the save happens once per expiry.
    /// </summary>
    void Update()
    {
        if (windBreakBuff)
        {
            TimeSpan ts = windBreakBuffTime - System.DateTime.Now;
            if (0 >= ts.TotalSeconds)
            {
                windBreakBuff = false;
                Save();
            }
        }

        if (coinIncreaseBuff)
        {
            TimeSpan ts = coinIncreaseBuffTime - System.DateTime.Now;
            if (0 >= ts.TotalSeconds)
            {
                coinIncreaseBuff = false;
                Save();
            }
        }
    }

    /// <summary>
    /// Serializes the whole Data object; Load reads it back passing the same true flag.
    /// </summary>
    public void Save()
    {
        string str = Newtonsoft.Json.JsonConvert.SerializeObject(m_data);
        UtilFile.WriteStringToSaveFile(fileName, str, true);
    }

    /// <summary>
    /// Checks only that the file exists, not that it parses.
    /// </summary>
    public bool CheckFile()
    {
        if (false == UtilFile.ExistsSave(fileName))
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Resets to defaults when the file is missing, carries another device's ID, or throws while
    /// being read or parsed. A file that passes is migrated by VersionUpdate and saved again, so
    /// its version field on disk is current.
    /// </summary>
    public void Load()
    {
        Debug.Log("Load : SaveData.sav");
        if (false == UtilFile.ExistsSave(fileName))
        {
            Debug.Log("load Init");
            Init();
            Save();
        }
        else
        {
            try
            {
                string str = UtilFile.ReadStringFromSaveFile(fileName, string.Empty, true);
                m_data = Newtonsoft.Json.JsonConvert.DeserializeObject<Data>(str);
                // A null result and a foreign device ID both trigger Init, which overwrites every
                // field, followed by a save.
                if (null == m_data || m_data.deviceID != SystemInfo.deviceUniqueIdentifier)
                {
                    Debug.LogError("Incorrect Save file");
                    Init();
                    Save();
                }
                // Also runs after a reset, where ver is already 1.35 and nothing changes.
                VersionUpdate(m_data.ver);
                Save();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                Init();
                Save();
                // Runs after Save, so the app version is written to the file only at the next
                // save; a version name that is not a plain number gives 0.
                float.TryParse(Talmeria.Up.AndroidVersionCheck.GetAppVersionName(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m_data.ver);
            }
        }
    }

    /// <summary>
    /// Fills Data with first-run defaults: the 001 character, background and ball owned and
    /// selected, zero scores and coins, buffs off, and version 1.35.
    /// </summary>
    void Init()
    {
        Debug.Log("Init");
        if (null == m_data)
        {
            m_data = new Data();
        }

        m_data.deviceID = SystemInfo.deviceUniqueIdentifier;
        m_data.ver = 1.35f;
        m_data.currentCharacter = "character_001";
        m_data.currentBackground = "background_001";
        m_data.currentBall = "ball_001";
        m_data.challengeBestScore = 0;
        m_data.timeAttackBestScore = 0;
        m_data.coin = 0;

        // Set six minutes in the past, so GetNextGiftRemainTime is already about minus six minutes
        // after a reset.
        DateTime nt = DateTime.Now.AddMinutes(-6);
        m_data.NextGiftTime = nt;

        m_data.ownBallList.Clear();
        m_data.buyBallList.Clear();
        m_data.ownBackgroundList.Clear();
        m_data.BackgroundOpenReadyList.Clear();
        m_data.ownCharacterList.Clear();
        m_data.SuccessAchievement.Clear();

        m_data.ownBallList.Add("ball_001");
        m_data.ownBackgroundList.Add("background_001");
        m_data.ownCharacterList.Add("character_001");

        m_data.windBreakBuff = false;
        m_data.windBreakBuffTime = System.DateTime.Now;
        m_data.coinIncreaseBuff = false;
        m_data.coinIncreaseBuffTime = System.DateTime.Now;
        m_data.dunkCount = 0;

        m_data.ownSkillCount.Clear();
        // Same skill counts that VersionUpdate seeds for old saves, but selectSkillCha is
        // center_male here and empty there.
        m_data.ownSkillCount.Add("center_male", 10);
        m_data.ownSkillCount.Add("center_female", 0);
        m_data.selectSkillCha = "center_male";

        m_data.CanTutorialView.Clear();
        m_data.CanTutorialView.Add("Buff", true);
        m_data.CanTutorialView.Add("SkillDunk", true);

        m_data.bAutoGoogleLogin = false;
        m_data.bFirstGoogleLogin = true;
    }

    public TimeSpan GetNextGiftRemainTime()
    {
        TimeSpan ts = m_data.NextGiftTime - System.DateTime.Now;

        return ts;
    }

    /// <summary>
    /// Counts from now, not from the previous value, so 30 means 30 minutes ahead.
    /// </summary>
    public void NextGiftTimeAdd(int minute)
    {
        m_data.NextGiftTime = System.DateTime.Now.AddMinutes(minute);
    }

    /// <summary>
    /// Migrates by matching the stored version formatted as invariant text, calling itself after
    /// each step. Starting from 0, the 0 step reseeds skills and tutorials and sets 1.28. The 1.28
    /// step then sets the Google login flags and 1.35, and the 1.35 case stops.
    /// </summary>
    public void VersionUpdate(float version)
    {
        switch (version.ToString(System.Globalization.CultureInfo.InvariantCulture))
        {
            case "0":
                m_data.ownSkillCount.Clear();
                m_data.ownSkillCount.Add("center_male", 10);
                m_data.ownSkillCount.Add("center_female", 0);
                m_data.selectSkillCha = String.Empty;
                m_data.ver = 1.28f;

                m_data.CanTutorialView.Clear();
                m_data.CanTutorialView.Add("Buff", true);
                m_data.CanTutorialView.Add("SkillDunk", true);
                Debug.Log("Ver 0.0f");
                VersionUpdate(m_data.ver);
                Debug.Log("Ver End");
                break;

            case "1.28":
                m_data.bAutoGoogleLogin = false;
                m_data.bFirstGoogleLogin = true;
                m_data.ver = 1.35f;
                VersionUpdate(m_data.ver);
                break;

            case "1.35":
                break;

            // Any other value gets the same reset as 0 but stops at 1.28 without calling itself.
            // Load saves that, and the 1.28 step runs on a later load.
            default:
                m_data.ownSkillCount.Clear();
                m_data.ownSkillCount.Add("center_male", 10);
                m_data.ownSkillCount.Add("center_female", 0);
                m_data.selectSkillCha = String.Empty;
                m_data.ver = 1.28f;

                m_data.CanTutorialView.Clear();
                m_data.CanTutorialView.Add("Buff", true);
                m_data.CanTutorialView.Add("SkillDunk", true);
                Debug.Log("Ver 0.0f");
                Debug.Log("Ver End");
                break;
        }
    }
}
