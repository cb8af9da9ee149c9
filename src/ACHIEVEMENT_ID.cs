using UnityEngine;

/// <summary>
/// Keys for the online game service's achievements, one per unlock or milestone. Each value has to
/// match the key the service holds for that achievement, and no two constants may share a value, or
/// they could not be told apart. As const strings, the values are compiled into every assembly that
/// references them, so a changed value reaches a caller only once that caller is rebuilt.
/// Declaration order carries no meaning here. BALL_ADD_40 and the later CHARACTER_ADD and
/// BACKGROUND_ADD steps come after the high-arc entries, so refer to these keys by name and never
/// by position. The class is internal, so only this assembly can read the keys.
/// </summary>
internal static class ACHIEVEMENT_ID
{
    /// <summary> デフォルトよりボールが5つ増える </summary>
	public const string BALL_ADD_5 = "YOUR_ACHIEVEMENT_ID_BALL_ADD_5";
    
    /// <summary> デフォルトよりボールが10増える </summary>
	public const string BALL_ADD_10 = "YOUR_ACHIEVEMENT_ID_BALL_ADD_10";
    
    /// <summary> デフォルトよりボールが30増える </summary>
	public const string BALL_ADD_30 = "YOUR_ACHIEVEMENT_ID_BALL_ADD_30";
    
    /// <summary> アンロック可能なキャラクターが3体増える </summary>
	public const string CHARACTER_ADD_3 = "YOUR_ACHIEVEMENT_ID_CHARACTER_ADD_3";
    
    /// <summary> アンロック可能なキャラクターが6体増える </summary>
	public const string CHARACTER_ADD_6 = "YOUR_ACHIEVEMENT_ID_CHARACTER_ADD_6";
    
    /// <summary> アンロック可能な背景が2体増える </summary>
	public const string BACKGROUND_ADD_2 = "YOUR_ACHIEVEMENT_ID_BACKGROUND_ADD_2";
    
    /// <summary> アンロック可能な背景が3体増える </summary>
	public const string BACKGROUND_ADD_3 = "YOUR_ACHIEVEMENT_ID_BACKGROUND_ADD_3";
    
    /// <summary> アンロック可能な背景が4体増える </summary>
	public const string BACKGROUND_ADD_4 = "YOUR_ACHIEVEMENT_ID_BACKGROUND_ADD_4";
    
    /// <summary> 最初に150の中投 </summary>
	public const string FIRST_HIGH_ARC = "YOUR_ACHIEVEMENT_ID_FIRST_HIGH_ARC";
    
    /// <summary> 150の中投を5個 </summary>
	public const string HIGH_ARC_5 = "YOUR_ACHIEVEMENT_ID_HIGH_ARC_5";
    
    /// <summary> デフォルトよりボールが40増える </summary>
	public const string BALL_ADD_40 = "YOUR_ACHIEVEMENT_ID_BALL_ADD_40";
    
    /// <summary> アンロック可能なキャラクターが8体増える </summary>
	public const string CHARACTER_ADD_8 = "YOUR_ACHIEVEMENT_ID_CHARACTER_ADD_8";
    
    /// <summary> アンロック可能なキャラクターが10体増える </summary>
	public const string CHARACTER_ADD_10 = "YOUR_ACHIEVEMENT_ID_CHARACTER_ADD_10";
    
    /// <summary> アンロック可能なキャラクターが12体増える </summary>
	public const string CHARACTER_ADD_12 = "YOUR_ACHIEVEMENT_ID_CHARACTER_ADD_12";
    
    /// <summary> アンロック可能なキャラクターが14体増える </summary>
	public const string CHARACTER_ADD_14 = "YOUR_ACHIEVEMENT_ID_CHARACTER_ADD_14";
    
    /// <summary> アンロック可能なキャラクターが16体増える </summary>
	public const string CHARACTER_ADD_16 = "YOUR_ACHIEVEMENT_ID_CHARACTER_ADD_16";
    
    /// <summary> アンロック可能な背景が5体増える </summary>
	public const string BACKGROUND_ADD_5 = "YOUR_ACHIEVEMENT_ID_BACKGROUND_ADD_5";
    
    /// <summary> アンロック可能な背景が6体増える </summary>
	public const string BACKGROUND_ADD_6 = "YOUR_ACHIEVEMENT_ID_BACKGROUND_ADD_6";
    
    /// <summary> 一度ミス </summary>
	public const string FIRST_MISS = "YOUR_ACHIEVEMENT_ID_FIRST_MISS";
    
    /// <summary> ストレートが3回続けてミスする </summary>
	public const string TRIPLE_MISS = "YOUR_ACHIEVEMENT_ID_TRIPLE_MISS";
    
    /// <summary> 風で失敗 </summary>
	public const string WIND_BREAKER = "YOUR_ACHIEVEMENT_ID_WIND_BREAKER";
    
    /// <summary> 同じキャラクターで対戦 </summary>
	public const string SAME_CHARACTER = "YOUR_ACHIEVEMENT_ID_SAME_CHARACTER";
    
    /// <summary> 同じボールで対戦 </summary>
	public const string SAME_BALL = "YOUR_ACHIEVEMENT_ID_SAME_BALL";
    
    /// <summary> 初勝利 </summary>
	public const string FIRST_WIN = "YOUR_ACHIEVEMENT_ID_FIRST_WIN";
    
    /// <summary> 初敗北 </summary>
	public const string FIRST_DEFEAT = "YOUR_ACHIEVEMENT_ID_FIRST_DEFEAT";
    
    /// <summary> チャレンジ 20 </summary>
	public const string CHALLENGE_20 = "YOUR_ACHIEVEMENT_ID_CHALLENGE_20";
    
    /// <summary> チャレンジ 40 </summary>
	public const string CHALLENGE_40 = "YOUR_ACHIEVEMENT_ID_CHALLENGE_40";
    
    /// <summary> チャレンジ 100 </summary>
	public const string CHALLENGE_100 = "YOUR_ACHIEVEMENT_ID_CHALLENGE_100";
    
    /// <summary> タイムアタック 20 </summary>
	public const string TIME_20 = "YOUR_ACHIEVEMENT_ID_TIME_20";
    
    /// <summary> タイムアタック 40 </summary>
	public const string TIME_40 = "YOUR_ACHIEVEMENT_ID_TIME_40";
    
    /// <summary> タイムアタック 100 </summary>
	public const string TIME_100 = "YOUR_ACHIEVEMENT_ID_TIME_100";
    
    /// <summary> VS 勝利回数 20 </summary>
	public const string VERSUS_20 = "YOUR_ACHIEVEMENT_ID_VERSUS_20";
    
    /// <summary> VS 勝利回数 40 </summary>
	public const string VERSUS_40 = "YOUR_ACHIEVEMENT_ID_VERSUS_40";
    
    /// <summary> VS 勝利回数 100 </summary>
	public const string VERSUS_100 = "YOUR_ACHIEVEMENT_ID_VERSUS_100";
}
