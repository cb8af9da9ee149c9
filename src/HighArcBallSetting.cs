/*
 * Holds the tunable ball values (drag and distance limits, speed, four step values, a center value
 * and two forces) as one shared ScriptableObject asset, loaded on first use.
 */
using UnityEngine;

public class HighArcBallSetting : ScriptableObject {

    #region Shared Instance
    private const string HighArcBallSettingsAssetName = "HighArcBallSettings";
    private const string HighArcBallSettingsPath = "Extensions/HighArc/Resources";
    private const string HighArcBallSettingsAssetExtension = ".asset";

    private static HighArcBallSetting instance = null;
    /// <summary>
    /// Later reads get the cached instance. When no asset named HighArcBallSettings exists under a
    /// Resources folder, a fresh instance carrying the defaults below is created, so callers always
    /// get an object.
    /// </summary>
    public static HighArcBallSetting Instance {
        get {
            if (instance == null) {
                instance = Resources.Load(HighArcBallSettingsAssetName) as HighArcBallSetting;

                if (instance == null) {
                    instance = ScriptableObject.CreateInstance<HighArcBallSetting>();
                }
            }
            return instance;
        }
    }
    #endregion

    public float x_MaxDrag = 200f;
    public float y_MaxDrag = 200f;
    public float x_MaxDistance = 20f;
    public float y_MaxDistance = 20f;
    public float y_MinDistance = 3f;
    public float Speed = 1000f;
    public float Step1 = 1f;
    public float Step2 = 0.2f;
    public float Step3 = 0.5f;
    public float Step4 = 1f;
    public float Center = 0.5f;
    public float ColliderForce = 10f;
    public float RingForce = 10f;
}
