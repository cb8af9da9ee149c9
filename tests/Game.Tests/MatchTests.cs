/*
 * Plays an online match through the Menu's match button. The player's nickname is posted to the
 * server first, then the player searches and PhotonOpponent joins, scores, dunks or leaves. The
 * tests read the match panels and the calls that PhotonOpponent received. The match clock compares
 * against DateTime.Now, so ClockRunsOut forces each phase change instead of waiting. Each test
 * owns a ServerProcess in a using block, and the server log and the getrank reply show that the
 * result was reported.
 */
using System;
using System.Linq;
using Talmeria.Up;
using UnityEngine;
using Xunit;

// The online match over the Photon stand-in, the other player played by PhotonOpponent.
public class MatchTests
{
    /// <summary>
    /// Posted before the Menu loads so the player is signed in with a nickname.
    /// </summary>
    const string Nick = "{\"area\":\"setnickname\",\"data\":{\"strUserID\":\"g-local-user\",\"strNickname\":\"Ace\",\"header\":3,\"token\":\"\",\"timeOut\":10.0}}";
    static DataManager.MatchData Match { get { return Singleton<DataManager>.Instance.matchData; } }

    /// <summary>The match clock runs on the wall clock: this makes its current deadline now.</summary>
    static void ClockRunsOut() { Match.currentPlayTime = DateTime.Now; Env.Frames(2); }

    /// <summary>A signed-in player named Ace searches; Bob joins; the match starts its countdown in the Game scene.</summary>
    static void StartMatch(ServerProcess server)
    {
        server.Post(Nick);
        Env.Menu();
        Env.Frames(10);
        Env.Do("tap UI Root_Menu/Panel_Menu/BT_MatchMode");
        // The notice first shows the connecting text; five frames later it shows the search text,
        // with a room joined.
        Assert.StartsWith("TRY SERVER CONNECTING...", Env.Label("UI Root_Menu/Panel_SearchingUser/notice"));
        Env.Frames(5);
        Assert.Equal("SEARCHING FOR USER...", Env.Label("UI Root_Menu/Panel_SearchingUser/notice"));
        Assert.True(PhotonNetwork.inRoom);

        PhotonOpponent.Join("Bob", 3);
        Env.Frames(10);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal("Bob", Match.targetInfo.Nickname);
        // The opponent must have received this player's nickname through SetTargetInfo.
        Assert.Contains(PhotonOpponent.Received, r => r.Name == "SetTargetInfo" && (string)r.Args[0] == "Ace");
        Assert.Equal(MatchState.StartCount, Match.state);
        // The start countdown ends when its deadline passes, moving the match to Play.
        ClockRunsOut();
        Assert.Equal(MatchState.Play, Match.state);
    }

    [Fact]
    public void AMatchExchangesScoresAndEndsWithTheResultAndTheRankSent()
    {
        using (ServerProcess server = new ServerProcess(Env.Patch()))
        {
            StartMatch(server);
            Env.Score("GoalCheck1", "GoalCheck2");
            Env.Frames(2);
            // A match goal is worth 3 and is sent to the opponent as UpdateScore.
            Assert.Equal("3", Env.Label("UI Root_Game/MatchPanel/ScoreLabel"));
            Assert.Equal(3, (int)PhotonOpponent.Received.Last(r => r.Name == "UpdateScore").Args[0]);

            PhotonOpponent.Score(2);
            PhotonOpponent.Dunk();
            Env.Frames(3);
            Assert.Equal("2", Env.Label("UI Root_Game/MatchPanel/TargetScore/Score"));
            Assert.True(Env.Shown("UI Root_Game/MatchPanel/matchDunkFx"));

            // Two forced deadlines move Play to LastCount, then to the end. A score of 3 against 2
            // is a win, reported with setrank, and afterwards the rank reply holds a score of 1.
            ClockRunsOut();
            Assert.Equal(MatchState.LastCount, Match.state);
            ClockRunsOut();
            Env.Frames(5);
            Assert.True(Env.Shown("UI Root_Game/MatchEndPanel/Win"));
            Assert.Equal("3", Env.Label("UI Root_Game/MatchEndPanel/MyInfo/Score"));
            Assert.Equal("2", Env.Label("UI Root_Game/MatchEndPanel/TargetInfo/Score"));
            Assert.Contains(server.Log(), l => l.EndsWith(" setrank"));
            Assert.Contains("\"score\":1", server.Post("{\"area\":\"getrank\",\"data\":{\"strNickname\":\"Ace\",\"header\":4,\"token\":\"\",\"timeOut\":10.0}}"));

            // Leaving the end panel disconnects, and the Menu then shows rank 1 and one win.
            Env.Do("tap UI Root_Game/MatchEndPanel/BT_Menu");
            Env.Frames(5);
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);
            Assert.Equal("1", Env.Label("UI Root_Menu/Panel_Menu/Rank/RankValue"));
            Assert.Equal("1", Env.Label("UI Root_Menu/Panel_Menu/Rank/WinValue"));
        }
    }

    [Fact]
    public void TheOtherPlayerLeavingEndsTheMatchAsAWin()
    {
        using (ServerProcess server = new ServerProcess(Env.Patch()))
        {
            StartMatch(server);
            PhotonOpponent.Score(5);
            // The other player leaves while ahead on 5, and the match still ends as a win for the
            // player who stayed.
            PhotonOpponent.Leave();
            Env.Frames(5);
            Assert.Equal(MatchState.End, Match.state);
            Assert.True(Env.Shown("UI Root_Game/MatchEndPanel/Win"));
            Assert.Contains(server.Log(), l => l.EndsWith(" setrank"));
        }
    }
}
