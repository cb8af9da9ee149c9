/*
 * Holds tunable backboard values (a height range and a dunk effect time) as one shared
 * ScriptableObject asset. A small serializable record pairs a runtime platform with two profile
 * indexes.
 */
using UnityEngine;

[System.Serializable]
public class HAPlatfromBound {

    public RuntimePlatform platfrom;
    public int profileIndex;
	public int profileIndexTestMode;
}

public class HighArcBackBoardSetting : ScriptableObject {
    
    #region Shared Instance
    private const string HighArcBackBoardSettingsAssetName = "HighArcBackBoardSettings";
    private const string HighArcBackBoardSettingsPath = "Extensions/HighArc/Resources";
    private const string HighArcBackBoardSettingsAssetExtension = ".asset";

    private static HighArcBackBoardSetting instance = null;
    /// <summary>
    /// On first use, loads the asset by name from any Resources folder and caches it. If no asset
    /// is found, a new instance with the field defaults below is used instead.
    /// </summary>
    public static HighArcBackBoardSetting Instance {
        get {
            if (instance == null) {
                instance = Resources.Load(HighArcBackBoardSettingsAssetName) as HighArcBackBoardSetting;

                if (instance == null) {
                    instance = ScriptableObject.CreateInstance<HighArcBackBoardSetting>();
                }
            }
            return instance;
        }
    }
    #endregion

    public float minHeight = 0f;
    public float maxHeight = 20f;

	public float dunkEffectTime = 0.45f;

}
