using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the Player does, on a copy of data/, with the log captured.</summary>
static class World
{
    static string server;
    public static StringWriter log;

    /// <summary>The data copy's folders, set by Start.</summary>
    public static string Streaming { get { return Application.streamingAssetsPath; } }

    /// <summary>Makes a fresh scene; `prepare` may change the data copy first.</summary>
    public static void Start(RuntimePlatform platform = RuntimePlatform.WindowsEditor, Action<string> prepare = null)
    {
        Engine.Reset();
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(Host.DataFolder, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(data, Path.GetRelativePath(Host.DataFolder, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        prepare?.Invoke(data);
        log = new StringWriter();
        Console.SetOut(log);
        Host.Setup(data, platform);
        Host.BuildScene();
    }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>The face service's stand-in, started once on a free port of 127.0.0.1.</summary>
    public static void StartServer()
    {
        if (server == null)
        {
            var app = FaceppServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            app.StartAsync().Wait();
            server = app.Urls.First();
        }
        Environment.SetEnvironmentVariable("WWW_SERVER", server);
    }

    public static string[] Children(string name)
    {
        Transform t = GameObject.Find(name).transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name).ToArray();
    }

    /// <summary>A picture of one colour: no face in it.</summary>
    public static byte[] Plain() { return new Texture2D(64, 48, TextureFormat.RGB24, false).EncodeToJPG(); }
}
