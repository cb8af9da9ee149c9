using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// The server stand-in (stubs/Server) run for a test on a free port; the engine's WWW reaches it through
// the http_proxy setting, as the README's start command does.
sealed class ServerProcess : IDisposable
{
    readonly Process process;
    readonly List<string> log = new List<string>();
    readonly int port;

    public ServerProcess(string patchDir)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        string dll = Path.Combine(Env.Root, "stubs", "Server", "bin", config, "net10.0", "Server.dll");
        process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --patch \"{patchDir}\" --port {port}") { RedirectStandardOutput = true, UseShellExecute = false });
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
        process.BeginOutputReadLine();
        for (int i = 0; i < 100 && !Log().Exists(l => l.StartsWith("server listening")); i++) Thread.Sleep(100);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    /// <summary>A backend packet sent straight to the server, as another device would send it.</summary>
    public string Post(string json)
    {
        using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { UseProxy = false }))
            return client.PostAsync("http://127.0.0.1:" + port + "/", new System.Net.Http.StringContent(json)).Result.Content.ReadAsStringAsync().Result;
    }

    public List<string> Log() { lock (log) return new List<string>(log); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("http_proxy", null);
        process.Kill(true);
        process.WaitForExit();
    }
}
