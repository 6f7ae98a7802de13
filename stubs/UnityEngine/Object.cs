// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Transform, RectTransform): a hierarchy of objects with the lifecycle Unity gives them. Only the
// members the project calls, plus what the host needs to build scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool m_destroyed;

        /// <summary>
        /// Only a GameObject is destroyed here, and at once. Unity also removes a Component passed
        /// in, and it delays the destruction until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.__Destroy();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // The whole hierarchy of target is kept by marking its root. Unity applies this only
            // to root objects and warns when it is given a child.
            go.transform.root.gameObject.m_keep = true;
        }

        /// <summary>Copies a view loaded by Resources.Load under parent.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return View.Build(original.m_view, parent);
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_destroyed;
            bool bNull = b is null || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_roots = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_keep;
        internal string[] m_view;
        public int layer;

        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.m_gameObject = this;
            m_components.Add(transform);
            s_roots.Add(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf => m_active;

        public bool activeInHierarchy => m_active && !m_destroyed && m_view == null
            && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_active = value;
            if (activeInHierarchy != was)
            {
                __Propagate(!was);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component com in m_components)
            {
                if (com is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component com = (Component)Activator.CreateInstance(type, true);
            com.m_gameObject = this;
            m_components.Add(com);
            if (activeInHierarchy)
            {
                (com as MonoBehaviour)?.__Enable();
            }
            return com;
        }

        /// <summary>Runs OnEnable or OnDisable through this object and its active children.</summary>
        internal void __Propagate(bool enable)
        {
            foreach (Component com in m_components.ToArray())
            {
                if (com is MonoBehaviour mono)
                {
                    if (enable)
                    {
                        mono.__Enable();
                    }
                    else
                    {
                        mono.__Disable();
                    }
                }
            }
            foreach (Transform child in transform.m_children.ToArray())
            {
                if (child.gameObject.m_active)
                {
                    child.gameObject.__Propagate(enable);
                }
            }
        }

        internal void __Destroy()
        {
            if (m_destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                __Propagate(false);
            }
            __DestroyTree();
            transform.SetParent(null);
            s_roots.Remove(this);
        }

        private void __DestroyTree()
        {
            foreach (Transform child in transform.m_children.ToArray())
            {
                child.gameObject.__DestroyTree();
            }
            foreach (Component com in m_components)
            {
                if (com is MonoBehaviour mono && mono.m_awoken)
                {
                    mono.__Call("OnDestroy");
                }
                com.m_destroyed = true;
            }
            m_destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;

        public Transform transform => m_gameObject.transform;

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => m_parent;

        public Transform root => m_parent is null ? this : m_parent.root;

        public int childCount => m_children.Count;

        public Vector3 position
        {
            // Only the parents' positions are summed, so parent rotation and scale have no effect,
            // unlike Unity's world position.
            get { return m_parent is null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent is null ? value : value - m_parent.position; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>Finds a descendant by a slash-separated path of names.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.m_children.Find(child => child.gameObject.name == part);
                if (found is null)
                {
                    return null;
                }
            }
            return found;
        }

        /// <summary>
        /// localPosition stays as it was, so the world position moves with the new parent. Unity's
        /// SetParent(parent) keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            if (m_parent is null)
            {
                GameObject.s_roots.Remove(gameObject);
            }
            else
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = newParent;
            if (newParent is null)
            {
                if (!gameObject.m_destroyed && gameObject.m_view == null)
                {
                    GameObject.s_roots.Add(gameObject);
                }
            }
            else
            {
                newParent.m_children.Add(this);
            }
            if (gameObject.activeInHierarchy != was)
            {
                gameObject.__Propagate(!was);
            }
        }

        public void SetAsFirstSibling()
        {
            m_parent?.m_children.Remove(this);
            m_parent?.m_children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            m_parent?.m_children.Remove(this);
            m_parent?.m_children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
