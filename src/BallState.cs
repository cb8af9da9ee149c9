using UnityEngine;

/// <summary>
/// Ready is zero, so a new or reset BallState reads as waiting.
/// </summary>
public enum BallState
{
    /// <summary> 待機中 </summary>
	Ready,
	/// <summary> ボールが投げられる段階まできている </summary>
	ShootReady,
	/// <summary> ボール発射中 </summary>
	Shoot,
}

/// <summary>
/// Miss is zero, so an unset finish result reads as a miss.
/// </summary>
public enum BallFinishType
{
    /// <summary> ミス </summary>
	Miss,
	/// <summary> 普通 </summary>
	Normal,
	/// <summary> クリーンプレイ </summary>
	Clean,
}
