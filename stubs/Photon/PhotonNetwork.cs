// Stand-in for Photon PUN's PhotonNetwork (classic 1.x API; written from the game's callers; an in-process lobby and
// room). Network events arrive on later frames: a queue run by a hidden DontDestroyOnLoad behaviour in its Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static bool insideLobby { get; private set; }
    public static ConnectionState connectionState { get; private set; }
    public static Room room { get; private set; }
    public static bool inRoom { get { return room != null; } }
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    internal static readonly List<Room> rooms = new List<Room>();
    static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
    static Dispatcher dispatcher;

    /// <summary>Drops the connection, rooms, the other player, pending events and settings (a fresh start).</summary>
    public static void ResetForTests()
    {
        autoJoinLobby = true;
        automaticallySyncScene = false;
        insideLobby = false;
        connectionState = ConnectionState.Disconnected;
        room = null;
        networkingPeer.CloudRegion = CloudRegionCode.none;
        rooms.Clear();
        queue.Clear();
        if (dispatcher != null) UnityEngine.Object.DestroyImmediate(dispatcher.gameObject);
        dispatcher = null;
        PhotonOpponent.Reset();
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connectionState != ConnectionState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionState);
            return false;
        }
        connectionState = ConnectionState.Connecting;
        Later(() =>
        {
            connectionState = ConnectionState.Connected;
            // The region is always asia here, unlike PUN, which connects to the region its server
            // settings choose.
            networkingPeer.CloudRegion = CloudRegionCode.asia;
            Engine.Broadcast("OnConnectedToPhoton");
            if (autoJoinLobby) Later(EnterLobby);
            else Engine.Broadcast("OnConnectedToMaster");
        });
        return true;
    }

    public static void Disconnect()
    {
        if (connectionState == ConnectionState.Disconnected || connectionState == ConnectionState.Disconnecting) return;
        connectionState = ConnectionState.Disconnecting;
        queue.Clear();
        Later(() =>
        {
            connectionState = ConnectionState.Disconnected;
            networkingPeer.CloudRegion = CloudRegionCode.none;
            LeaveCurrentRoom();
            insideLobby = false;
            PhotonOpponent.Drop();
            Engine.Broadcast("OnDisconnectedFromPhoton");
        });
    }

    public static bool JoinLobby()
    {
        if (!OnMaster("JoinLobby")) return false;
        if (!insideLobby) Later(EnterLobby);
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (!OnMaster("JoinRandomRoom")) return false;
        Later(() =>
        {
            Room found = rooms.FirstOrDefault(r => r.HasSpace);
            if (found == null)
            {
                Engine.Broadcast("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
                return;
            }
            Enter(found);
            Engine.Broadcast("OnJoinedRoom");
            foreach (PhotonOpponent.Rpc rpc in found.buffer.ToArray())
                if (rpc.fromOpponent) Deliver(found, rpc.Name, rpc.Args);
            PhotonOpponent.PlayerJoinedItsRoom();
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!OnMaster("CreateRoom")) return false;
        if (roomName == null) roomName = Guid.NewGuid().ToString();
        Later(() =>
        {
            if (rooms.Any(r => r.name == roomName))
            {
                Engine.Broadcast("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }
            Room created = new Room { name = roomName, maxPlayers = roomOptions == null ? 0 : roomOptions.maxPlayers, localIsMaster = true };
            rooms.Add(created);
            Enter(created);
            Engine.Broadcast("OnCreatedRoom");
            Engine.Broadcast("OnJoinedRoom");
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) { Debug.LogWarning("PhotonNetwork.LeaveRoom() called while not in a room."); return false; }
        Later(() =>
        {
            LeaveCurrentRoom();
            Engine.Broadcast("OnLeftRoom");
            if (autoJoinLobby) Later(EnterLobby);
        });
        return true;
    }

    public static RoomInfo[] GetRoomList() { return insideLobby ? rooms.Cast<RoomInfo>().ToArray() : new RoomInfo[0]; }

    /// <summary>Loads the scene here; the master client's load is followed by the other player with automaticallySyncScene.</summary>
    public static void LoadLevel(string levelName)
    {
        if (automaticallySyncScene && inRoom && room.localIsMaster && room.hasOpponent) PhotonOpponent.SyncScene(levelName);
        // Unlike PUN's LoadLevel, which pauses its message queue until the new scene has loaded,
        // this stub keeps the queue running, as its dispatcher survives the load.
        Application.LoadLevel(levelName);
    }

    // ---- the wire

    internal static void SendRpc(int viewID, string methodName, PhotonTargets target, object[] args)
    {
        if (!inRoom) { Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is not sent."); return; }
        PhotonOpponent.Rpc rpc = new PhotonOpponent.Rpc(methodName, args, false);
        if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered) room.buffer.Add(rpc);
        if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered) PhotonView.Execute(viewID, methodName, args);
        Room sentIn = room;
        if (sentIn.hasOpponent) Later(() => PhotonOpponent.Receive(sentIn, rpc));
    }

    /// <summary>Runs an RPC from the other player (on PhotonManager's view, id 1) if we are still in that room.</summary>
    internal static void Deliver(Room from, string methodName, object[] args)
    {
        Later(() => { if (room == from) PhotonView.Execute(PhotonOpponent.ViewId, methodName, args); });
    }

    /// <summary>Queues a network event for a later frame.</summary>
    internal static void Later(Action action)
    {
        if (dispatcher == null)
        {
            GameObject go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            dispatcher = go.AddComponent<Dispatcher>();
        }
        queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    static void RunQueue()
    {
        // Only events queued before this frame run, so a callback fires one frame after its call
        // at the earliest; PUN delivers callbacks whenever the server's responses arrive.
        while (queue.Count > 0 && queue[0].Key < Time.frameCount)
        {
            Action action = queue[0].Value;
            queue.RemoveAt(0);
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    static bool OnMaster(string call)
    {
        if (connectionState == ConnectionState.Connected && !inRoom) return true;
        Debug.LogError("PhotonNetwork." + call + "() failed: not connected to the master server (state " + connectionState + (inRoom ? ", in a room" : "") + ").");
        return false;
    }

    static void EnterLobby()
    {
        insideLobby = true;
        Engine.Broadcast("OnJoinedLobby");
    }

    static void Enter(Room r)
    {
        r.hasLocal = true;
        room = r;
        insideLobby = false;
    }

    static void LeaveCurrentRoom()
    {
        if (room == null) return;
        room.hasLocal = false;
        if (room.playerCount == 0) rooms.Remove(room);
        room = null;
    }

    sealed class Dispatcher : UnityEngine.MonoBehaviour
    {
        void Update() { RunQueue(); }
    }
}
