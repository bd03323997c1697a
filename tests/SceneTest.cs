using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

// The scripts keep static state (Instancle singletons, LineChoiced, ListPages): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the start's scene against the stand-in server on free ports, with PlayerPrefs in a
/// temporary file and WWW's proxy pointed at the server's probe port.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected static readonly GameServer Server = StartServer();
    private readonly string _prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    private static GameServer StartServer()
    {
        var server = new GameServer();
        server.Start(0, 0);
        return server;
    }

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYER_PREFS", _prefs);
        Environment.SetEnvironmentVariable("FB_FRIENDS", null);
        Proxy(Server.ProbePort);
        Load();
    }

    protected static void Proxy(int port)
    {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    /// <summary>Starts the game anew, as the start does, and waits for the server and the internet check.</summary>
    protected static void Load()
    {
        Player.Reset();
        LinesTableHandler.LineChoiced.Clear();
        Scene.Build(Server.GamePort);
        Until(() => SocketManage.Connected && SocketManage.Instancle.IsConnect);
    }

    public void Dispose()
    {
        Player.Reset();
        File.Delete(_prefs);
    }

    protected static void Do(string command)
    {
        Player.Command(command);
        Player.Step(0.02f);
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string Text(string name)
    {
        return Get<UILabel>(name).text;
    }

    protected static bool Toast(string message)
    {
        var toast = Get<UILabel>("Toast");
        return toast.enabled && toast.text == message;
    }

    protected static void Until(Func<bool> done, float deltaTime = 0.05f)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 15, "timed out");
            Player.Step(deltaTime);
            Thread.Sleep(2);
        }
    }

    protected static void Wait(float seconds, float deltaTime = 0.05f)
    {
        for (var t = 0f; t < seconds; t += deltaTime)
        {
            Player.Step(deltaTime);
            Thread.Sleep(2);
        }
    }

    protected static string NewName()
    {
        return "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    /// <summary>Logs in through the login screen and waits until the slot machine shows the player.</summary>
    protected static string LogIn(string name = null, string password = "pw")
    {
        name = name ?? NewName();
        Do("type UserName " + name);
        Do("type Password " + password);
        Do("click LoginButton");
        Until(() => Text("PlayerName") == name && !Loading.Instancle.IsShow);
        Wait(0.6f);
        return name;
    }
}
