/*
 * This base class sets up the shared test environment once per run. It captures the game's mutable
 * statics, copies the config server's files into a temporary folder, starts a Python server on a
 * free loopback port, and routes HttpClient through that server as a proxy. Each test's
 * constructor then restores those statics, resets the engine and copies back the served
 * configuration. Tests drive the game with text commands through Run and read results from the
 * scene and from Engine.Lines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, the game's static state as it was at launch, and the config server
/// stand-in serving its own configuration, reached through this process's HTTP proxy setting.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// This snapshot of every static field in the game assembly that is neither const nor readonly
    /// is taken when GameTest's static setup runs, before any test launches the game. Open generic
    /// types are skipped because their static fields cannot be read.
    /// </summary>
    static readonly List<(FieldInfo field, object value)> launchStatics = typeof(MainMenuController).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

    protected static readonly List<string> ServerLog = new List<string>();
    /// <summary>
    /// The static initialisers run in declaration order. ServerLog and serverSource must already be
    /// set when StartConfigServer runs for ServedFolder, and ServedConfig is built from
    /// ServedFolder.
    /// </summary>
    static readonly string serverSource = Path.Combine(FindUp("stubs"), "stubs", "config-server");
    protected static readonly string ServedFolder = StartConfigServer();
    protected static readonly string ServedConfig = Path.Combine(ServedFolder, "apps/webconfigurator/android/api_v3.php");

    protected GameTest()
    {
        // Statics are restored before Engine.Reset, so the reset starts from launch values.
        foreach (var (field, value) in launchStatics) field.SetValue(null, value);
        Engine.Reset();
        // Overwriting restores a configuration that the previous test rewrote or deleted.
        File.Copy(Path.Combine(serverSource, "apps/webconfigurator/android/api_v3.php"), ServedConfig, true);
    }

    static string FindUp(string name)
    {
        // FindUp walks upward from the test binaries to the first folder that contains the named
        // directory.
        var dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, name))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    static string StartConfigServer()
    {
        string folder = Directory.CreateTempSubdirectory("config-server-").FullName;
        foreach (var file in Directory.GetFiles(serverSource, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(folder, Path.GetRelativePath(serverSource, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        // Binding to port 0 makes the operating system choose a free port. It is read and released
        // so the Python server can bind to it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var server = Process.Start(new ProcessStartInfo("python3", $"server.py {port} {folder}") { WorkingDirectory = serverSource, RedirectStandardError = true });
        // stderr lines arrive on another thread, hence the lock. The server's request log lands
        // here, and the update test searches it.
        server.ErrorDataReceived += (sender, e) => { lock (ServerLog) ServerLog.Add(e.Data); };
        server.BeginErrorReadLine();
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
        // The loop waits up to 100 × 50 ms, which is 5 s, for the port to accept connections, and
        // continues either way.
        for (int i = 0; i < 100 && !Connects(port); i++) System.Threading.Thread.Sleep(50);
        // With this default proxy, requests to config-server.example reach the local server.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        return folder;
    }

    static bool Connects(int port)
    {
        try { using var client = new TcpClient("127.0.0.1", port); return true; }
        catch (SocketException) { return false; }
    }

    /// <summary>The menu at launch, once the web configuration and its ads have loaded.</summary>
    protected static void Launch()
    {
        Host.Start();
        Run("wait 0.2");
    }

    protected static void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
        Engine.Frame();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    protected static bool Shown(string path) => GameObject.Find(path) != null;
    protected static string TextOf(string path) => GameObject.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// LastUrl gives the newest logged "url: " line with its five-character prefix removed, or null
    /// if no URL was opened.
    /// </summary>
    protected static string LastUrl => Engine.Lines.LastOrDefault(line => line.StartsWith("url: "))?.Substring(5);
    /// <summary>
    /// AdsFolder ends in a slash, so file names can be appended directly.
    /// </summary>
    protected static string AdsFolder => Application.persistentDataPath + "/ixmelix/";
}
