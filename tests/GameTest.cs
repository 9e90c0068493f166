using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh on its own data folder and drives it with the example's commands.
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "hungry-dino-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.echo = false;
        Scenes.Register();
        Host.Reset(folder);
        Context.isInit = Context.isPause = Context.isShowAd = false;
        Context.currentChap = Context.currentLevel = 1;
        Context.timeAd = Context.timeFreeGift = Context.timePause = 0;
        StoreStandIn.payNextPurchase = false;
        NotificationManager.Scheduled.Clear();
        AndroidJavaObject.installedPackages.Clear();
        Environment.SetEnvironmentVariable("HUNGRY_DINO_FIREBASE", null);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    protected static string Screen { get { return Commands.Show(); } }

    protected static bool Logged(string text)
    {
        return Host.log.Any(line => line.Contains(text));
    }

    protected static int Count(string text)
    {
        return Host.log.Count(line => line.Contains(text));
    }

    // The server's config, as the Firebase stand-in serves it.
    protected void ServerConfig(string json)
    {
        string path = Path.Combine(folder, "server.json");
        Directory.CreateDirectory(folder);
        File.WriteAllText(path, json);
        Environment.SetEnvironmentVariable("HUNGRY_DINO_FIREBASE", path);
    }

    public void Dispose()
    {
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
