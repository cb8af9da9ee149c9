// Stand-in for the other player of a Photon PUN match (written from the game's callers; an in-process lobby and room):
// a copy of this game on another device, driven by the host, answering as PhotonManager does on its side.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonOpponent
{
    /// <summary>One RPC that crossed the wire: method name and arguments.</summary>
    public sealed class Rpc
    {
        public readonly string Name;
        public readonly object[] Args;
        internal readonly bool fromOpponent;
        internal Rpc(string name, object[] args, bool fromOpponent) { Name = name; Args = args; this.fromOpponent = fromOpponent; }
        public override string ToString() { return Name + "(" + string.Join(", ", Args) + ")"; }
    }

    /// <summary>PhotonManager's view id, the same on both devices.</summary>
    public const int ViewId = 1;

    static readonly List<Rpc> received = new List<Rpc>();
    static Room room;
    static PhotonPlayer player;

    public static string Nickname { get; private set; }
    public static int Rank { get; private set; }
    /// <summary>The room it is in (its own waiting room or ours), or null.</summary>
    public static Room CurrentRoom { get { return room; } }
    /// <summary>The scene it last loaded by scene sync.</summary>
    public static string Scene { get; private set; }
    /// <summary>The RPCs that reached it from us, in order.</summary>
    public static IReadOnlyList<Rpc> Received { get { return received; } }

    /// <summary>It joins our open waiting room if we have one, else creates its own waiting room for our JoinRandomRoom.</summary>
    public static void Join(string nick, int rank)
    {
        if (room != null) { Debug.LogWarning("Opponent " + Nickname + " is already in room " + room.name); return; }
        Nickname = nick; Rank = rank; Scene = null;
        received.Clear();
        Room ours = PhotonNetwork.inRoom && PhotonNetwork.room.HasSpace ? PhotonNetwork.room : null;
        if (ours == null)
        {
            room = new Room { name = nick + "'s room", maxPlayers = 2 };
            room.hasOpponent = true;
            player = new PhotonPlayer { ID = 1, name = nick };
            PhotonNetwork.rooms.Add(room);
            Send("SetTargetInfo", PhotonTargets.OthersBuffered, nick, rank);
            return;
        }
        room = ours;
        player = new PhotonPlayer { ID = 2, name = nick };
        PhotonNetwork.Later(() =>
        {
            if (room != ours) return;
            if (!ours.hasLocal || !ours.HasSpace) { room = null; Join(nick, rank); return; }
            ours.hasOpponent = true;
            foreach (Rpc rpc in ours.buffer.ToArray())
                if (!rpc.fromOpponent) Receive(ours, rpc);
            Engine.Broadcast("OnPhotonPlayerConnected", player);
            Send("SetTargetInfo", PhotonTargets.OthersBuffered, nick, rank);
        });
    }

    public static void Score(int n) { Send("UpdateScore", PhotonTargets.OthersBuffered, n); }
    public static void Dunk() { Send("DunkFx", PhotonTargets.OthersBuffered); }
    public static void Clean() { Send("CleanFx", PhotonTargets.OthersBuffered); }

    /// <summary>It leaves its room: we see playerCount 1 and OnPhotonPlayerDisconnected.</summary>
    public static void Leave()
    {
        if (room == null) { Debug.LogWarning("Opponent is not in a room."); return; }
        Room left = room;
        PhotonPlayer who = player;
        bool withUs = left.hasLocal && left.hasOpponent;
        Drop();
        if (withUs) PhotonNetwork.Later(() => { if (PhotonNetwork.room == left) Engine.Broadcast("OnPhotonPlayerDisconnected", who); });
    }

    /// <summary>We joined its waiting room: as master it closes the room, sends its info, starts the game and loads "Game".</summary>
    internal static void PlayerJoinedItsRoom()
    {
        Room mine = room;
        PhotonNetwork.Later(() =>
        {
            if (room != mine || !mine.hasLocal) return;
            mine.open = false;
            Send("SetTargetInfo", PhotonTargets.OthersBuffered, Nickname, Rank);
            Send("GameStartSetting", PhotonTargets.All);
            Scene = "Game";
            PhotonNetwork.Later(() =>
            {
                if (PhotonNetwork.room == mine && PhotonNetwork.automaticallySyncScene && Application.loadedLevelName != "Game")
                    Application.LoadLevel("Game");
            });
        });
    }

    /// <summary>An RPC from us reaches it; it answers SuccessLoadScene as its game has loaded the scene too.</summary>
    internal static void Receive(Room via, Rpc rpc)
    {
        if (room != via) return;
        received.Add(rpc);
        if (rpc.Name == "SuccessLoadScene") Send("SuccessLoadScene", PhotonTargets.OthersBuffered);
    }

    internal static void SyncScene(string levelName) { Scene = levelName; }

    internal static void Drop()
    {
        if (room == null) return;
        room.hasOpponent = false;
        if (room.playerCount == 0) PhotonNetwork.rooms.Remove(room);
        room = null;
        player = null;
    }

    internal static void Reset()
    {
        room = null; player = null; Nickname = null; Rank = 0; Scene = null;
        received.Clear();
    }

    static void Send(string methodName, PhotonTargets target, params object[] args)
    {
        if (room == null) { Debug.LogWarning("Opponent is not in a room; " + methodName + " not sent."); return; }
        Rpc rpc = new Rpc(methodName, args, true);
        if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered) room.buffer.Add(rpc);
        if (room.hasLocal) PhotonNetwork.Deliver(room, methodName, args);
    }
}
