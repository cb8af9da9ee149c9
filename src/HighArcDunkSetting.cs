/*
 * Holds three dunk timing windows as one shared ScriptableObject asset, loaded from Resources on
 * first use or created with the defaults below when no asset exists.
 */
using UnityEngine;

public class HighArcDunkSetting : ScriptableObject {

    #region Shared Instance
    private const string HighArcDunkSettingsAssetName = "HighArcDunkSettings";
    private const string HighArcDunkSettingsPath = "Extensions/HighArc/Resources";
    private const string HighArcDunkSettingsAssetExtension = ".asset";

    private static HighArcDunkSetting instance = null;
    public static HighArcDunkSetting Instance {
        get {
            if (instance == null) {
                instance = Resources.Load(HighArcDunkSettingsAssetName) as HighArcDunkSetting;

                if (instance == null) {
                    instance = ScriptableObject.CreateInstance<HighArcDunkSetting>();
                }
            }
            return instance;
        }
    }
    #endregion

    /// <summary>
    /// Each group is a start time, an end time and a value. The defaults overlap: 0.6 falls inside
    /// both the first window (0.5 to 0.7) and the second (0.6 to 0.95).
    /// </summary>
    public float slowStartTime1 = 0.5f;
    public float slowEndTime1 = 0.7f;
    public float slowValue1 = 0.5f;

    public float slowStartTime2 = 0.6f;
    public float slowEndTime2 = 0.95f;
    public float slowValue2 = 0.5f;

    public float slowStartTime3 = 1f;
    public float slowEndTime3 = 1.2f;
    public float slowValue3 = 0.5f;
}
