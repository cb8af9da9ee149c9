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

    public ServerProcess(string patchDir)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        string dll = Path.Combine(Env.Root, "stubs", "Server", "bin", config, "net10.0", "Server.dll");
        process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --patch \"{patchDir}\" --port {port}") { RedirectStandardOutput = true, UseShellExecute = false });
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
        process.BeginOutputReadLine();
        for (int i = 0; i < 100 && !Log().Exists(l => l.StartsWith("server listening")); i++) Thread.Sleep(100);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    public List<string> Log() { lock (log) return new List<string>(log); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("http_proxy", null);
        process.Kill(true);
        process.WaitForExit();
    }
}
