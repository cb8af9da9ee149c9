/*
 * Runs two-player matchmaking over PUN as a small state machine. AutoRandomMatch starts
 * connecting, OnConnectedToPhoton moves to Connect, and Update then joins a random room once the
 * client is inside the lobby; a failed random join creates a two-seat room instead. Joining or
 * creating a room moves to RoomJoin. When a second player arrives, the client already in the room
 * closes it, sends its info, starts the game on both sides and loads the Game scene. Each side
 * reports its scene load by RPC, and once both flags are set Update starts the match countdown.
 */
using UnityEngine;
using Talmeria.Up;
using System;

public class PhotonManager : Singleton<PhotonManager> {

    public string photonVersion;
    PhotonConnect photonConnect;
    
    // 현재 상태
    PhotonState currentState;

    // 다음 상태
    PhotonState nextState;

    bool bGameSceneLoad;

    // 상대방 Game Load 체크
    bool bTargetGameSceneLoad;

    // Use this for initialization
    private void Start () {
        photonVersion = "v2.1";
        photonConnect = gameObject.AddComponent<PhotonConnect>();
        // The view ID is fixed at 1, so this object has the same ID on every client and RPCs sent
        // through PhotonView.Get(this) reach the PhotonManager on the other side.
        PhotonView _PhotonView = gameObject.AddComponent<PhotonView>();
        _PhotonView.viewID = 1;
        // Flow Check
        bGameSceneLoad = false;
        bTargetGameSceneLoad = false;
        // Connect
        PhotonNetwork.autoJoinLobby = true;
        // Lets a LoadLevel by the master client bring the other clients into the same scene.
        // DisConnect turns this off and OnJoinedLobby turns it on again.
        PhotonNetwork.automaticallySyncScene = true;
    }
    
    // Update is called once per frame
    private void Update ()
    {
        // Only Connect and RoomJoin do work here. TryConnect and TryRoomJoin wait for the PUN
        // callbacks below to move the state on.
        switch (currentState) {
            case PhotonState.Connect: {
                    //TryConnect 완료 후
                    if (nextState == PhotonState.TryRoomJoin) {
                        // Checks every frame until the client is in the lobby, which autoJoinLobby
                        // arranges after connecting. It then tries one random join and clears
                        // nextState so the join is not repeated.
                        if (PhotonNetwork.insideLobby) {
                            Singleton<MenuUIManager>.Instance.SearchingNotice = "SEARCHING FOR USER...";
                            EnterRoom();
                            // 현재 상태 갱신
                            currentState = PhotonState.TryRoomJoin;
                            nextState = PhotonState.None;
                        }
                    }
                }
                break;
            case PhotonState.RoomJoin: {
                    // GameScene Load 확인
                    if (IsRoomGameSceneLoad()) {
                        // Runs every frame in RoomJoin, but the Ready check lets it act once: it
                        // sets the start time four seconds from now and moves the match to
                        // StartCount, so later frames skip it.
                        if(Singleton<DataManager>.Instance.matchData.state == MatchState.Ready) {
                            Singleton<DataManager>.Instance.matchData.currentPlayTime = DateTime.Now.AddSeconds(4);
                            Singleton<DataManager>.Instance.matchData.state = MatchState.StartCount;
                        }
                    }
                }
                break;
        }
    }

    public void AutoRandomMatch() {
        // TryConnect must lead to OnConnectedToPhoton; after that, nextState TryRoomJoin makes
        // Update join a room.
        photonConnect.TryConnect(true);
        currentState = PhotonState.TryConnect;
        nextState = PhotonState.TryRoomJoin;
    }

    public void Connect() {
        // Same start as AutoRandomMatch, but nextState None means Update never joins a room, so
        // the client only connects.
        photonConnect.TryConnect(true);
        currentState = PhotonState.TryConnect;
        nextState = PhotonState.None;
    }


    public void DisConnect() {
        PhotonNetwork.automaticallySyncScene = false;
        photonConnect.TryConnect(false);
    }

    public void EnterLobby() {
        if (PhotonNetwork.insideLobby) {
            UnityEngine.Debug.Log("In Room");
            return;
        }
        UnityEngine.Debug.Log("EnterLobby");
        PhotonNetwork.JoinLobby();
    }

    public void EnterRoom() {
        if (PhotonNetwork.insideLobby) {
            UnityEngine.Debug.Log("EnterRoom");
            PhotonNetwork.JoinRandomRoom();
        } else {
            UnityEngine.Debug.Log("Not Lobby");
        }
    }

    public void LeaveRoom() {
        UnityEngine.Debug.Log("LeaveRoom");
        PhotonNetwork.LeaveRoom();
    }

    public void GetRoomList() {
        UnityEngine.Debug.Log("GetRoomList");
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        for (int i = 0; i < rooms.Length; ++i) {
            UnityEngine.Debug.Log("room : " + rooms[i].name);
        }
    }
    public void ScoreSend(int score) {
        if (PhotonNetwork.inRoom) {
            PhotonView _PhotonView = PhotonView.Get(this);
            // OthersBuffered keeps the call on the server, so a player who joins later still
            // receives it.
            _PhotonView.RPC("UpdateScore", PhotonTargets.OthersBuffered, score);
        }
    }

    public void StartCountSend(int remainTime) {
        PhotonView _PhotonView = PhotonView.Get(this);
        // AllBuffered also runs StartCount on this client, so one call drives the same countdown
        // on both sides. For example, StartCountSend(3) shows 3 everywhere and StartCountSend(0)
        // starts play everywhere.
        _PhotonView.RPC("StartCount", PhotonTargets.AllBuffered, remainTime);
    }

    public void MatchDunk() {
        PhotonView _PhotonView = PhotonView.Get(this);
        _PhotonView.RPC("DunkFx", PhotonTargets.OthersBuffered);
    }

    public void MatchClean() {
        PhotonView _PhotonView = PhotonView.Get(this);
        _PhotonView.RPC("CleanFx", PhotonTargets.OthersBuffered);
    }

    bool IsRoomGameSceneLoad() {
        // True only after this client and the other have both reported the Game scene.
        // GameStartSetting clears both flags for each new match.
        if (bGameSceneLoad && bTargetGameSceneLoad) {
            return true;
        }
        return false;
    }
    void GameSceneLoadDefault() {
        bGameSceneLoad = false;
        bTargetGameSceneLoad = false;
    }

    [PunRPC]
    void DunkFx() {
        UnityEngine.Debug.Log("TargetDunk");
        Singleton<GameUIManager>.Instance.MatchTargetDunkFx();
    }

    [PunRPC]
    void CleanFx() {
        Singleton<GameUIManager>.Instance.MatchTargetCleanFx();
    }

    [PunRPC]
    void UpdateScore(int count) {
        Singleton<DataManager>.Instance.matchData.targetInfo.Score = count;
    }

    [PunRPC]
    void GameStartSetting() {
        // Flow Init
        bGameSceneLoad = false;
        bTargetGameSceneLoad = false;

        UnityEngine.Debug.Log("GameStartSetting");
        Singleton<GamePlayManager>.Instance.InGame(GameMode.Match);
        Singleton<GamePlayManager>.Instance.PlayStageSound();
    }

    [PunRPC]
    void SetTargetInfo(string Nickname, int Rank) {
        UnityEngine.Debug.Log("SetTargetInfo : " + Nickname);
        Singleton<DataManager>.Instance.matchData.targetInfo.Nickname = Nickname;
        Singleton<DataManager>.Instance.matchData.targetInfo.Score = 0;
        Singleton<DataManager>.Instance.matchData.targetInfo.Rank = Rank;
        Singleton<DataManager>.Instance.matchData.targetInfo.Gap = 0;
    }

    [PunRPC]
    void SuccessLoadScene() {
        // The other client's report from its OnLevelWasLoaded. Update needs this and the local
        // flag before it starts the countdown.
        bTargetGameSceneLoad = true;
    }

    [PunRPC]
    void StartCount(int remainSecond) {
        // Zero ends the countdown: the play deadline becomes now plus PlayTime seconds and the
        // match enters Play. Any other value plays the count sound and shows that number.
        if(remainSecond == 0) {
            Singleton<DataManager>.Instance.matchData.currentPlayTime = DateTime.Now.AddSeconds(Singleton<DataManager>.Instance.matchData.PlayTime);
            Singleton<DataManager>.Instance.matchData.state = MatchState.Play;
            Singleton<GameUIManager>.Instance.MatchCountDownActive(false);
        } else {
            Singleton<Sound>.Instance.PlayOnce(Singleton<GamePlayManager>.Instance.audioLastCount, 1f);
            Singleton<GameUIManager>.Instance.MatchCountDownActive(true);
            Singleton<GameUIManager>.Instance.MatchCountDown(remainSecond);
        }
    }

    public void OnLevelWasLoaded(int Level) {

        // Match Mode & Game Scene Load & Success Load Level
        if (Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match && Level == Application.loadedLevel && Application.loadedLevelName.Contains("Game")) {
            bGameSceneLoad = true;
            UnityEngine.Debug.Log("SuccessLoadScene");

            //상대에게 알리기
            PhotonView _PhotonView = PhotonView.Get(this);
            _PhotonView.RPC("SuccessLoadScene", PhotonTargets.OthersBuffered);
        }
    }

    public void OnConnectedToPhoton() {
        // Completes the TryConnect step: state Connect lets Update act on nextState, and the cloud
        // region is shown in the lobby UI.
        photonConnect.TryCountDefault();
        currentState = PhotonState.Connect;
        UnityEngine.Debug.Log("OnConnectedToPhoton");
        UnityEngine.Debug.Log("CloudRegion : " + PhotonNetwork.networkingPeer.CloudRegion);
        Singleton<MenuUIManager>.Instance.lobbyUI.SetServerName(PhotonNetwork.networkingPeer.CloudRegion.ToString());
    }

    public void OnConnectedToMaster() {
        UnityEngine.Debug.Log("OnConnectedToMaster");
    }

    public void OnConnectionFail(DisconnectCause cause) {
        UnityEngine.Debug.Log("OnConnectionFail");
    }

    public void OnFailedToConnectToPhoton(DisconnectCause cause) {
        UnityEngine.Debug.Log("OnFailedToConnectToPhoton");
    }

    public void OnDisconnectedFromPhoton() {
        // Clearing both states stops Update from acting until AutoRandomMatch or Connect is called
        // again.
        currentState = PhotonState.None;
        nextState = PhotonState.None;
        UnityEngine.Debug.Log("OnDisconnectedFromPhoton");
    }

    public void OnLeftRoom() {
        UnityEngine.Debug.Log("OnLeftRoom");
    }

    public void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
        UnityEngine.Debug.Log("OnPhotonCreateRoomFailed");
    }

    public void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
        UnityEngine.Debug.Log("OnPhotonJoinRoomFailed");
    }

    public void OnPhotonRandomJoinFailed(object[] codeAndMsg) {
        UnityEngine.Debug.Log("OnPhotonRandomJoinFailed");
        // Walk around solution
        string roomName = UnityEngine.SystemInfo.deviceUniqueIdentifier + (UnityEngine.Time.deltaTime);
        RoomOptions options = new RoomOptions();
        options.maxPlayers = 2;
        PhotonNetwork.CreateRoom(roomName, options, TypedLobby.Default);
    }

    public void OnReceivedRoomListUpdate() {
        UnityEngine.Debug.Log("OnReceivedRoomListUpdate");
    }

    public void OnJoinedLobby() {
        PhotonNetwork.automaticallySyncScene = true;
        UnityEngine.Debug.Log("OnJoinedLobby");
    }

    public void OnCreatedRoom() {
        currentState = PhotonState.RoomJoin;
        UnityEngine.Debug.Log("OnCreatedRoom");
    }

    public void OnJoinedRoom() {
        currentState = PhotonState.RoomJoin;
        UnityEngine.Debug.Log("OnJoinedRoom " + PhotonNetwork.room.playerCount);

        // Send User Info To Other
        PhotonView _PhotonView = PhotonView.Get(this);
        // Sent buffered, so info sent while this client is alone in the room still reaches a
        // player who joins later.
        _PhotonView.RPC("SetTargetInfo", PhotonTargets.OthersBuffered, Singleton<HttpManager>.Instance.GetNickname(), Singleton<HttpManager>.Instance.GetRank());
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
        UnityEngine.Debug.Log("OnPhotonPlayerConnected");
        // Runs on the client already in the room when another joins. Closing the room keeps
        // further random joins out.
        PhotonNetwork.room.open = false;

        // Send User Info To Other
        PhotonView _PhotonView = PhotonView.Get(this);
        _PhotonView.RPC("SetTargetInfo", PhotonTargets.OthersBuffered, Singleton<HttpManager>.Instance.GetNickname(), Singleton<HttpManager>.Instance.GetRank());
        // Sent to All without buffering, so both clients set up the match now. LoadLevel then
        // changes scene, and scene sync carries the other client along.
        _PhotonView.RPC("GameStartSetting", PhotonTargets.All);

        PhotonNetwork.LoadLevel("Game");
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
        Singleton<GamePlayManager>.Instance.LastCount(-1);
        UnityEngine.Debug.Log("OnPhotonPlayerDisconnected");
    }
    public void OnLeftLobby() {
        UnityEngine.Debug.Log("OnLeftLobby");
    }
    public void OnPhotonInstantiate(PhotonMessageInfo info) {
        UnityEngine.Debug.Log("OnPhotonInstantiate");
    }

}
