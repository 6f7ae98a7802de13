// Stand-in for the Unity engine's player: the frame loop on a virtual clock (EngineLoop, Time), the
// device (Screen, Application, QualitySettings, Input), Debug, PlayerPrefs and Random. Members marked
// "stand-in only" are not Unity's: the host and the tests drive the engine through them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Stand-in only: runs frames, builds scenes through the host, and starts over.</summary>
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Set by the host: builds the scene of that name when SceneManager loads it.</summary>
        public static Action<string> BuildScene;

        /// <summary>Set when the game calls Application.Quit.</summary>
        public static bool hasQuit;

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.s_time += Time.deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in GameObject.s_roots.ToArray())
            {
                __Collect(root, behaviours);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.__Alive())
                {
                    behaviour.__Frame();
                }
            }
            Input.__EndFrame();
        }

        /// <summary>Runs frames for that many seconds of the clock (game time while timeScale is 1).</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !hasQuit; i--)
            {
                Frame();
            }
        }

        /// <summary>Destroys every object, kept ones too, and resets the clock and input.</summary>
        public static void Reset()
        {
            foreach (GameObject root in GameObject.s_roots.ToArray())
            {
                root.__Destroy();
            }
            Time.frameCount = 0;
            Time.s_time = 0;
            Time.timeScale = 1;
            Screen.width = 1080;
            Screen.height = 2248;
            Input.__EndFrame();
            hasQuit = false;
        }

        private static void __Collect(GameObject go, List<MonoBehaviour> behaviours)
        {
            if (!go.m_active)
            {
                return;
            }
            foreach (Component com in go.m_components)
            {
                if (com is MonoBehaviour behaviour)
                {
                    behaviours.Add(behaviour);
                }
            }
            foreach (Transform child in go.transform.m_children)
            {
                __Collect(child.gameObject, behaviours);
            }
        }
    }

    public static class Time
    {
        internal static double s_time;

        public static int frameCount { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float time => (float)s_time;
        public static float realtimeSinceStartup => frameCount * EngineLoop.FrameTime;
        public static float timeScale { get; set; } = 1;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public static class Screen
    {
        /// <summary>1080 x 2248, also after each Reset; a test may set another device's size.</summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 2248;
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public enum RuntimePlatform
    {
        Android = 11,
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static int targetFrameRate { get; set; }

        /// <summary>The folder named by GAME_DATA_PATH, else one under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IdiomGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.hasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>Saved as key=value lines in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static string __Path => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        public static string GetString(string key)
        {
            return __Load().TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = __Load();
            prefs[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in prefs)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(__Path, lines);
        }

        private static Dictionary<string, string> __Load()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(__Path))
            {
                foreach (string line in File.ReadAllLines(__Path))
                {
                    int split = line.IndexOf('=');
                    prefs[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return prefs;
        }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)s_random.NextDouble() * (max - min);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public struct Touch
    {
        public int fingerId;
    }

    /// <summary>The state of one frame; the stand-in-only Press, Release and PressKey set it.</summary>
    public static class Input
    {
        private static bool s_down, s_up;
        private static KeyCode? s_key;
        internal static bool s_overUI;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => 0;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_key == key;
        }

        public static Touch GetTouch(int index)
        {
            return new Touch();
        }

        /// <summary>Stand-in only: a press at that screen point for the next frame, on UI or not.</summary>
        public static void Press(Vector3 position, bool onUI)
        {
            mousePosition = position;
            s_down = true;
            s_overUI = onUI;
        }

        /// <summary>Stand-in only: the release at that screen point for the next frame.</summary>
        public static void Release(Vector3 position)
        {
            mousePosition = position;
            s_up = true;
        }

        /// <summary>Stand-in only: that key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            s_key = key;
        }

        internal static void __EndFrame()
        {
            s_down = s_up = false;
            s_key = null;
        }
    }
}
