// The start: a console program doing the engine's part on this machine. It builds the loader scene
// and, when the game loads it, GameScene, as the two Unity scenes would hold them; runs frames; and
// passes typed commands on: click NAME, open PANEL, wait SECONDS, back, quit. After each it prints the
// active UI.
using System;
using System.Collections.Generic;
using System.Globalization;
using nortebex;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>
    /// Prints the UI once after start-up, then reads commands until input ends or the game has
    /// quit, echoing each command and reprinting the UI only when Command returns true.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Describe());
        string line;
        while (!EngineLoop.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (Command(line))
            {
                Console.WriteLine(Describe());
            }
        }
    }

    /// <summary>Builds the loader scene and runs the frames that open the game.</summary>
    public static void Start()
    {
        // Set before any frame runs, so a scene load made during the frames below goes through
        // __BuildScene.
        EngineLoop.BuildScene = __BuildScene;
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameLoder loder = new GameObject("GameLoder").AddComponent<GameLoder>();
        loder.LoadPanel = __Child(canvas, "LoadPanel");
        __Child(loder.LoadPanel, "btnAgree", typeof(Button)).GetComponent<Button>().onClick.AddListener(loder.StartGame);
        loder.adTrans = (RectTransform)__Child(canvas, "adTrans").transform;
        loder.adTrans.sizeDelta = new Vector2(1000, 300);
        loder._proSlider = __Child(canvas, "proSlider", typeof(Image)).GetComponent<Image>();
        loder.txtLoad = __Child(canvas, "txtLoad", typeof(Text)).GetComponent<Text>();
        EngineLoop.Frame();
        EngineLoop.Frame();
    }

    /// <summary>Runs one command; false when there is nothing to show after it.</summary>
    public static bool Command(string line)
    {
        // Splits at the first space only, so a name may hold spaces: "click btn Ok" gives "click"
        // and "btn Ok". An empty line gives "" and falls to the help text.
        string[] words = line.Trim().Split(' ', 2);
        switch (words[0])
        {
            case "click":
                Button button = words.Length > 1 ? FindButton(words[1]) : null;
                // Both failures print a message but still return true, so the unchanged UI is
                // shown again.
                if (button == null || !button.interactable)
                {
                    Console.WriteLine(button == null ? "no active button of that name" : "that button is not interactable");
                    return true;
                }
                button.onClick.Invoke();
                EngineLoop.Frame();
                break;
            case "open":
                // Looked up by exact, case-sensitive name in the nortebex namespace of BasePanel's
                // assembly. IsSubclassOf is strict, so BasePanel itself is rejected.
                Type panel = words.Length > 1 ? typeof(BasePanel).Assembly.GetType("nortebex." + words[1]) : null;
                if (panel == null || !panel.IsSubclassOf(typeof(BasePanel)))
                {
                    Console.WriteLine("no panel of that name");
                    return true;
                }
                // ShowPanel is generic, so the method for that type is built at run time. The
                // panel always opens at the Normal level, and one already open is returned as is.
                typeof(UIManager).GetMethod("ShowPanel").MakeGenericMethod(panel).Invoke(UIManager.Instance, new object[] { panelLevel.Normal });
                EngineLoop.Frame();
                break;
            case "wait":
                // One second by default. The invariant culture parses "0.5" alike on every locale,
                // and Run makes that Math.Round(0.5 / (1/60)) = 30 frames.
                EngineLoop.Run(float.Parse(words.Length > 1 ? words[1] : "1", CultureInfo.InvariantCulture));
                break;
            case "back":
                // The key only counts for the next frame, because Frame clears input at its end.
                Input.PressKey(KeyCode.Escape);
                EngineLoop.Frame();
                break;
            case "quit":
                EngineLoop.hasQuit = true;
                return false;
            default:
                Console.WriteLine("commands: click NAME, open PANEL, wait SECONDS, back, quit");
                return true;
        }
        // A click or wait may make the game call Application.Quit, and then the UI is not printed.
        return !EngineLoop.hasQuit;
    }

    /// <summary>The first active Button of that name, newest first.</summary>
    public static Button FindButton(string name)
    {
        GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
        // Roots are searched last to first, so an object created later wins over an older one of
        // the same name.
        for (int i = roots.Length - 1; i >= 0; i--)
        {
            Button found = __FindButton(roots[i].transform, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>The active UI: each open panel, and each Button ([name]) and Text ("text") in it.</summary>
    public static string Describe()
    {
        List<string> lines = new List<string>();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            __Describe(root.transform, 0, lines);
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Only GameScene gets content here. The pool object is named UIPool because UITipCol looks its
    /// pool up under that name.
    /// </summary>
    private static void __BuildScene(string sceneName)
    {
        if (sceneName == "GameScene")
        {
            Console.WriteLine("-- GameScene --");
            new GameObject("Main Camera", typeof(Camera));
            new GameObject("EventSystem", typeof(EventSystem));
            new GameObject("UIPool", typeof(SpawnPool));
            new GameObject("GameScene", typeof(MainMono));
        }
    }

    private static GameObject __Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    private static Button __FindButton(Transform tran, string name)
    {
        // Stopping here skips whole inactive subtrees, since the search starts at roots. Children
        // are searched last to first and before the object itself. A name match without a Button
        // gives null, so the search goes on.
        if (!tran.gameObject.activeSelf)
        {
            return null;
        }
        for (int i = tran.childCount - 1; i >= 0; i--)
        {
            Button found = __FindButton(tran.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return tran.gameObject.name == name ? tran.GetComponent<Button>() : null;
    }

    /// <summary>
    /// Lines are built bottom-up, but each object's own line is inserted where its subtree began,
    /// so a parent still comes before its children.
    /// </summary>
    private static void __Describe(Transform tran, int depth, List<string> lines)
    {
        if (!tran.gameObject.activeSelf)
        {
            return;
        }
        int start = lines.Count;
        for (int i = 0; i < tran.childCount; i++)
        {
            __Describe(tran.GetChild(i), depth + 1, lines);
        }
        Button button = tran.GetComponent<Button>();
        Text text = tran.GetComponent<Text>();
        // A panel is a depth-1 object whose parent's name is a panelLevel member, as with the
        // level roots UIManager.CreatePanel makes, such as "Normal".
        bool panel = depth == 1 && Enum.IsDefined(typeof(panelLevel), tran.parent.gameObject.name);
        // Apart from buttons, texts and panels, only a root or depth-1 object with something
        // listed beneath it gets a line. Deeper containers are left out, and indenting stops at
        // four spaces.
        if (button != null || text != null || panel || (depth <= 1 && lines.Count > start))
        {
            string name = button == null ? tran.gameObject.name : "[" + tran.gameObject.name + "]" + (button.interactable ? "" : " (disabled)");
            lines.Insert(start, new string(' ', Math.Min(depth, 2) * 2) + name + (text != null ? " \"" + text.text + "\"" : ""));
        }
    }
}
