/*
 * Holds three front wind strengths as one shared ScriptableObject asset.
 */
using UnityEngine;

public class HighArcWindSetting : ScriptableObject {

    #region Shared Instance
    private const string HighArcWindSettingsAssetName = "HighArcWindSettings";
    private const string HighArcWindSettingsPath = "Extensions/HighArc/Resources";
    private const string HighArcWindSettingsAssetExtension = ".asset";

    private static HighArcWindSetting instance = null;
    /// <summary>
    /// Loads the asset from Resources on first use; without one, a new instance with the defaults
    /// 100, 200 and 300 is cached instead.
    /// </summary>
    public static HighArcWindSetting Instance {
        get {
            if (instance == null) {
                instance = Resources.Load(HighArcWindSettingsAssetName) as HighArcWindSetting;

                if (instance == null) {
                    instance = ScriptableObject.CreateInstance<HighArcWindSetting>();
                }
            }
            return instance;
        }
    }
    #endregion

    public float frontWind1 = 100f;
    public float frontWind2 = 200f;
    public float frontWind3 = 300f;
}
