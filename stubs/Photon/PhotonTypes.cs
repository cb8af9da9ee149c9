// Stand-in for Photon PUN's (classic 1.x) value types: rooms, players, options, targets, states (written from the
// game's callers; an in-process lobby and room).
using System;
using System.Collections.Generic;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

/// <summary>
/// PUN also has MasterClient and the ViaServer targets, which this stub lacks.
/// </summary>
public enum PhotonTargets { All, Others, AllBuffered, OthersBuffered }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByClientTimeout }

/// <summary>
/// PUN lists many more regions; this stub has only these two.
/// </summary>
public enum CloudRegionCode { none, asia }

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public class RoomOptions
{
    public int maxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string name { get; internal set; }
    public bool isLocal { get; internal set; }
}

public class PhotonMessageInfo { }

public class RoomInfo
{
    internal bool hasLocal, hasOpponent, isOpen = true, localIsMaster;
    internal readonly List<PhotonOpponent.Rpc> buffer = new List<PhotonOpponent.Rpc>();

    public string name { get; internal set; }
    public int maxPlayers { get; internal set; }
    public int playerCount { get { return (hasLocal ? 1 : 0) + (hasOpponent ? 1 : 0); } }
    public bool open { get { return isOpen; } }

    internal bool HasSpace { get { return isOpen && (maxPlayers <= 0 || playerCount < maxPlayers); } }
}

public class Room : RoomInfo
{
    public new bool open { get { return isOpen; } set { isOpen = value; } }
}

public class NetworkingPeer
{
    public CloudRegionCode CloudRegion { get; internal set; }
}

namespace Photon
{
    /// <summary>PUN's base behaviour: a plain UnityEngine.MonoBehaviour here.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}
