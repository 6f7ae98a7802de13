// Stand-in for Unity's assets: Resources.Load reads the folder Resources/ beside the program. A
// prefab is a view, Resources/<path>.txt: its first line is the root, then one object a line, two
// spaces of indent a level, written "name" or "name: Component Component"; two numbers give a
// RectTransform its size, and the word hidden starts the object inactive. Other assets (Sprite,
// AudioClip) are there when a file of that name is, as Unity answers null where none is.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(GameObject))
            {
                return File.Exists(file + ".txt") ? (T)(Object)View.Load(File.ReadAllLines(file + ".txt")) : null;
            }
            string folder = Path.GetDirectoryName(file);
            string[] found = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*") : new string[0];
            if (found.Length == 0)
            {
                return null;
            }
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(file);
            (asset as Sprite)?.__Read(File.ReadAllBytes(found[0]));
            return asset;
        }
    }

    internal static class View
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        /// <summary>The prefab: not in the scene, it holds the view for Instantiate.</summary>
        internal static GameObject Load(string[] lines)
        {
            GameObject prefab = new GameObject(lines[0].Split(':')[0].Trim());
            GameObject.s_roots.Remove(prefab);
            prefab.m_view = lines;
            return prefab;
        }

        /// <summary>Builds the whole view inactive, then wakes it under parent, as Instantiate does.</summary>
        internal static GameObject Build(string[] lines, Transform parent)
        {
            List<GameObject> chain = new List<GameObject>();
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] parts = line.Trim().Split(':');
                GameObject go = new GameObject(parts[0].Trim(), typeof(RectTransform));
                chain.RemoveRange(depth, chain.Count - depth);
                if (depth == 0)
                {
                    go.m_active = false;
                }
                else
                {
                    go.transform.SetParent(chain[depth - 1].transform);
                }
                chain.Add(go);
                List<float> size = new List<float>();
                foreach (string word in parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0])
                {
                    if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
                    {
                        size.Add(number);
                    }
                    else if (word == "hidden")
                    {
                        go.m_active = false;
                    }
                    else
                    {
                        go.AddComponent(__Type(word));
                    }
                }
                if (size.Count == 2)
                {
                    ((RectTransform)go.transform).sizeDelta = new Vector2(size[0], size[1]);
                }
            }
            chain[0].transform.SetParent(parent);
            chain[0].SetActive(true);
            return chain[0];
        }

        private static Type __Type(string name)
        {
            if (!s_types.TryGetValue(name, out Type found))
            {
                foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    found = found ?? assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name) ?? assembly.GetType("UnityEngine.UI." + name);
                }
                s_types[name] = found ?? throw new InvalidOperationException("no component " + name);
            }
            return found;
        }
    }

    public class Sprite : Object
    {
        internal Vector2 m_size;

        // A PNG gives its width and height at bytes 16 and 20.
        internal void __Read(byte[] png)
        {
            if (png.Length >= 24)
            {
                m_size = new Vector2(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
            }
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>No sound device here: it keeps its clip and switches.</summary>
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class Animator : MonoBehaviour
    {
        private readonly HashSet<string> m_triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            m_triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            m_triggers.Remove(name);
        }
    }
}
