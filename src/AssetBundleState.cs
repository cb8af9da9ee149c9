using UnityEngine;

/// <summary>
/// Members are numbered by position. None is zero, so it is the default.
/// </summary>
public enum AssetBundleState
{
    /// <summary> なし </summary>
    None,
    /// <summary> 最新バージョンを取得中 </summary>
    VersionCheck,
    /// <summary> ダウンロード中 </summary>
    DownLoad,
	/// <summary> ローカルファイルの読込み中 </summary>
    BundleLoad,
}
