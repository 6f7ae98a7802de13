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
        foreach (Type type in new[] { typeof(Singleton<UIManager>), typeof(Singleton<MainManager>), typeof(Singleton<ToolsManager>), typeof(Singleton<Const>),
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

    /// <summary>A new game started through the host, on a save of today's fresh counters changed by save.</summary>
    public static void Start(Action<HD_JsonData> save = null)
    {
        New();
        if (save != null)
        {
            HD_JsonData data = new HD_JsonData { dayLoadDate = Singleton<HD_DataManager>.Instance.GetToday(), isNewPlayerHD = false,
                freeHD = 3, caiShenCount = 50, ZhuanPanCount = 50, GuaKaCount = 50 };
            save(data);
            Singleton<HD_DataManager>.Instance.data = data;
            Singleton<HD_DataManager>.Instance.SaveByJson();
        }
        GameHost.Start();
    }

    /// <summary>Restarts the game on the same save folder.</summary>
    public static void Restart()
    {
        string folder = Application.persistentDataPath;
        New();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
        GameHost.Start();
    }

    public static void Click(string name)
    {
        Assert.NotNull(GameHost.FindButton(name));
        GameHost.Command("click " + name);
    }

    public static void Wait(float seconds)
    {
        EngineLoop.Run(seconds);
    }

    /// <summary>The object at that path, from the name of its root.</summary>
    public static Transform Find(string path)
    {
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name == parts[0])
            {
                return parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            }
        }
        return null;
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    public static bool Active(string path)
    {
        Transform found = Find(path);
        return found != null && found.gameObject.activeInHierarchy;
    }
}
