using System;
using System.IO;
using System.Reflection;
using nortebex;
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new game for each test: a fresh save folder, engine, managers and SDK, the log captured.</summary>
public static class TestGame
{
    public static StringWriter Log;

    public static HD_JsonData Data => Singleton<HD_DataManager>.Instance.data;

    /// <summary>Clears everything; the switch request goes to a closed port on this machine.</summary>
    public static void New()
    {
        EngineLoop.Reset();
        foreach (Type type in new[] { typeof(UIManager), typeof(MainManager), typeof(ToolsManager), typeof(Singleton<Const>),
            typeof(Singleton<HD_DataManager>), typeof(Singleton<DataManager>), typeof(Singleton<ResManager>) })
        {
            type.GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("WEBREQUEST_HOST", "http://127.0.0.1:1");
        LyAds.SetAdReady(true);
        LyGames.SetUserAgreement(true, true);
        Log = new StringWriter();
        Console.SetOut(Log);
    }
}
