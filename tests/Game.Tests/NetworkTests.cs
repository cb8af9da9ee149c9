/*
 * Drives the game's backend requests (sign-in token, nickname and rank list) against a local HTTP
 * backend. The first two tests run the server process from `ServerProcess`, which routes the
 * engine through `http_proxy`, and check its log and the menu UI. The third test runs its own raw
 * TCP backend, holds one answer past the request's timeout, and counts what arrives. Each test
 * points `http_proxy` at its backend before the menu boots and clears it when it ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using J_Network.Http;
using Talmeria.Up;
using UnityEngine;
using Xunit;

// The backend jobs: token, nickname and rank through HttpManager and the server stand-in.
public class NetworkTests
{
    /// <summary>
    /// Path of the nickname panel; the tests build its child paths (`BT_Send`, `NicknameBox`) by
    /// appending to it.
    /// </summary>
    const string Panel = "UI Root_Menu/Panel_SetNickname";

    [Fact]
    public void SignedInWithoutNicknameTheMatchButtonAsksForOne()
    {
        using (ServerProcess server = new ServerProcess(Env.Patch()))
        {
            Env.Menu();
            Env.Frames(10);
            // Both requests must already be in the server log after ten frames, so sign-in and the
            // nickname lookup run on their own at menu start.
            Assert.Contains(server.Log(), l => l.EndsWith(" auth"));
            Assert.Contains(server.Log(), l => l.EndsWith(" getnickname"));
            Assert.False(Singleton<HttpManager>.Instance.IsNickName());

            // With no nickname stored, the match button must open the nickname panel instead of
            // starting a search.
            Env.Do("tap UI Root_Menu/Panel_Menu/BT_MatchMode");
            Assert.True(GameObject.Find(Panel) != null);
            Assert.True(GameObject.Find("UI Root_Menu/Panel_SearchingUser") == null);
        }
    }

    [Fact]
    public void ANicknameIsStoredUnlessEmptyOrHeldByAnotherUser()
    {
        using (ServerProcess server = new ServerProcess(Env.Patch()))
        {
            // Another user claims "Taken" straight through the server before the game boots, so
            // the game's later try with that name must be refused.
            server.Post("{\"area\":\"setnickname\",\"data\":{\"strUserID\":\"other-user\",\"strNickname\":\"Taken\",\"header\":3,\"token\":\"\",\"timeOut\":10.0}}");
            string data = Env.Menu();
            Env.Frames(10);
            // Sending with the box still empty must not produce any `setnickname` request at all.
            Env.Do("tap UI Root_Menu/Panel_Menu/BT_MatchMode", "tap " + Panel + "/BT_Send", "frames 5");
            Assert.DoesNotContain(server.Log(), l => l.EndsWith("index.php setnickname"));

            Env.Do("type " + Panel + "/NicknameBox/Chat/Label Taken", "tap " + Panel + "/BT_Send", "frames 5");
            Assert.Equal("You got a common name, pick another.", GameObject.Find(Panel + "/NicknameBox/notice").GetComponent<UILabel>().text);
            Assert.False(Singleton<HttpManager>.Instance.IsNickName());

            Env.Do("type " + Panel + "/NicknameBox/Chat/Label Ace", "tap " + Panel + "/BT_Send", "frames 5");
            Assert.True(GameObject.Find(Panel) == null);
            Assert.Equal("Ace", GameObject.Find("UI Root_Menu/Panel_Menu/Nickname").GetComponent<UILabel>().text);

            // Booting the menu again with the same data folder shows whether "Ace" survives a
            // restart.
            Env.Menu(data);
            Env.Frames(10);
            Assert.Equal("Ace", Singleton<HttpManager>.Instance.GetNickname());
        }
    }

    [Fact]
    public void ARequestPastItsTimeoutIsSentAgainAndOnlyTheNewAnswerIsTaken()
    {
        // a backend that holds its answer to the first getranklist until the test lets it go
        TcpListener backend = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the OS pick a free port, which is read back below for the proxy setting.
        backend.Start();
        List<string> areas = new List<string>();
        ManualResetEventSlim release = new ManualResetEventSlim();
        // Counts the `getranklist` packets received so far; the lock is needed because every
        // connection adds to `areas` on its own task.
        Func<int> rankLists = () => { lock (areas) return areas.FindAll(a => a == "getranklist").Count; };
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await backend.AcceptTcpClientAsync();
                // Each connection is served on its own task, so a held answer does not block the
                // requests that follow.
                _ = Task.Run(() =>
                {
                    using (client)
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    {
                        int length = 0;
                        // Reads header lines up to the blank line that ends them. Example:
                        // "Content-Length: 57" gives `Substring(15)` = " 57", which `int.Parse`
                        // reads as 57 despite the leading space.
                        for (string line = reader.ReadLine(); line.Length > 0; line = reader.ReadLine())
                            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
                        char[] body = new char[length];
                        reader.ReadBlock(body, 0, length);
                        string area = Regex.Match(new string(body), "\"area\":\"(\\w+)\"").Groups[1].Value;
                        lock (areas) areas.Add(area);
                        // The count is taken after this packet is added, so only the first
                        // `getranklist` sees 1 and waits; the resend and later ones are answered
                        // at once.
                        if (area == "getranklist" && rankLists() == 1) release.Wait();
                        // The reply's header is the `Http_Header` value whose name equals the
                        // area, and only `auth` also gets a token.
                        string reply = "{\"result\":0,\"msg\":\"success\",\"data\":{\"header\":" + (int)Enum.Parse<Http_Header>(area) + (area == "auth" ? ",\"token\":\"t\"" : "") + "}}";
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n" + reply);
                        client.GetStream().Write(bytes, 0, bytes.Length);
                    }
                });
            }
        });
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)backend.LocalEndpoint).Port);
        try
        {
            Env.Menu();
            // Waits up to 50 frames of 20 ms for the startup requests to leave the send queue, so
            // the rank requests below are not mixed with them.
            for (int i = 0; i < 50 && Singleton<SendList>.Instance.Count() > 0; i++) { Env.Frames(1); Thread.Sleep(20); }
            HttpManager http = Singleton<HttpManager>.Instance;
            http.GetHighRankListSend();
            // Shortens the first queued rank request's timeout to 0.3 s so it expires while its
            // answer is held.
            Singleton<SendList>.Instance.GetFirstData().data.timeOut = 0.3;
            http.GetHighRankListSend();
            http.GetHighRankListSend();
            for (int i = 0; i < 50 && rankLists() < 2; i++) { Env.Frames(1); Thread.Sleep(20); }
            // the first request timed out and was sent again; its late answer comes now
            release.Set();
            Thread.Sleep(300);
            // Four packets are expected: the held first one, its resend, and the two later calls.
            // A fifth would mean the late answer caused another send.
            for (int i = 0; i < 50 && rankLists() < 4; i++) { Env.Frames(1); Thread.Sleep(20); }
            Assert.Equal(4, rankLists());
        }
        finally
        {
            // Clearing the proxy and stopping the listener keep later tests from routing to this
            // backend.
            Environment.SetEnvironmentVariable("http_proxy", null);
            backend.Stop();
        }
    }
}
