using UnityEngine;

/// <summary>
/// None is the zero default. Inserting a member renumbers every later stage.
/// </summary>
public enum PhotonState
{
    /// <summary> なし </summary>
    None,
    /// <summary> 接続準備中 </summary>
    TryConnect,
    /// <summary> 接続済み </summary>
    Connect,
    /// <summary> ルームに入る準備してない </summary>
    TryRoomJoin,
	/// <summary> ルームに入る準備完了 </summary>
	RoomJoin,
    /// <summary> ロビー入ったよ </summary>
    EnterLobby,
}
