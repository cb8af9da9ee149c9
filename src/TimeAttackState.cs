using UnityEngine;

/// <summary>
/// None is the zero default. LastShotEndWait always sits between LastShot and End.
/// </summary>
public enum TimeAttackState
{
    /// <summary> 何もない </summary>
    None,
    /// <summary> ゲーム準備中 </summary>
    Ready,
    /// <summary> ゲーム中 </summary>
    Play,
	/// <summary> ラスト裏中 </summary>
	LastShot,
    /// <summary> ラスト裏終了 </summary>
    LastShotEndWait,
	/// <summary> ゲーム終わり </summary>
	End,
}
