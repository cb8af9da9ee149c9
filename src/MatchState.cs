using UnityEngine;

/// <summary>
/// None is the zero default. LastCount comes after Play and before End.
/// </summary>
public enum MatchState
{
	/// <summary> 何もしてない </summary>
	None,
	/// <summary> ゲーム準備中 </summary>
	Ready,
	/// <summary> ゲーム開始前カウント </summary>
	StartCount,
	/// <summary> ゲーム中 </summary>
	Play,
	/// <summary> ラスト裏カウント中 </summary>
	LastCount,
	/// <summary> ゲーム終了 </summary>
	End,
}
