// Stand-in for Unity's MonoBehaviour and its scheduling: Awake, OnEnable, Start, Update, OnDisable
// and OnDestroy found by name as Unity does, Invoke, and coroutines with the yield instructions the
// project uses. EngineLoop runs them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal bool m_awoken;
        private bool m_started;
        private readonly List<KeyValuePair<string, float>> m_invokes = new List<KeyValuePair<string, float>>();
        private readonly List<Coroutine> m_routines = new List<Coroutine>();

        public void Invoke(string methodName, float time)
        {
            m_invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            m_invokes.Clear();
        }

        /// <summary>Starts the named method as a coroutine; a method that returns no IEnumerator is just called.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = __Call(methodName) as IEnumerator;
            return routine == null ? null : __Start(routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            m_routines.RemoveAll(routine => routine.m_name == methodName);
        }

        public void StopAllCoroutines()
        {
            m_routines.Clear();
        }

        internal object __Call(string methodName)
        {
            string key = GetType().FullName + "." + methodName;
            if (!s_methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_methods[key] = method;
            }
            // A method that is not found just gives null here and the call does nothing, whereas
            // Unity logs an error when Invoke or StartCoroutine names a method it cannot find.
            return method?.Invoke(this, null);
        }

        internal void __Enable()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                __Call("Awake");
            }
            __Call("OnEnable");
        }

        internal void __Disable()
        {
            __Call("OnDisable");
            m_routines.Clear();
            m_invokes.Clear();
        }

        /// <summary>One frame: Start the first time, then Update, due invokes and coroutines ready to go on.</summary>
        internal void __Frame()
        {
            if (!m_started)
            {
                m_started = true;
                __Call("Start");
            }
            if (!__Alive())
            {
                return;
            }
            __Call("Update");
            foreach (KeyValuePair<string, float> invoke in m_invokes.ToArray())
            {
                if (__Alive() && invoke.Value <= Time.time && m_invokes.Remove(invoke))
                {
                    __Call(invoke.Key);
                }
            }
            foreach (Coroutine routine in m_routines.ToArray())
            {
                if (__Alive() && m_routines.Contains(routine) && routine.__Ready())
                {
                    __Step(routine);
                }
            }
        }

        internal bool __Alive()
        {
            return !m_destroyed && gameObject.activeInHierarchy;
        }

        private Coroutine __Start(IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { m_routine = routine, m_name = methodName };
            m_routines.Add(coroutine);
            __Step(coroutine);
            return coroutine;
        }

        // Runs to the next yield; an operation that is already done lets it go on at once.
        private void __Step(Coroutine routine)
        {
            do
            {
                if (!routine.m_routine.MoveNext())
                {
                    m_routines.Remove(routine);
                    return;
                }
                routine.m_wait = routine.m_routine.Current;
                routine.m_frame = Time.frameCount;
            }
            while (routine.m_wait is AsyncOperation operation && operation.isDone);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator m_routine;
        internal string m_name;
        internal object m_wait;
        internal int m_frame;

        internal bool __Ready()
        {
            switch (m_wait)
            {
                case WaitForSeconds wait:
                    return Time.time >= wait.m_until;
                case WaitForSecondsRealtime wait:
                    return Time.realtimeSinceStartup >= wait.m_until;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    // Any other yield resumes on the next frame here. Unity instead resumes
                    // WaitForEndOfFrame at the end of the same frame, and a yielded Coroutine
                    // waits until that coroutine finishes.
                    return Time.frameCount > m_frame;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_until;

        public WaitForSeconds(float seconds)
        {
            m_until = Time.time + seconds;
        }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float m_until;

        public WaitForSecondsRealtime(float time)
        {
            m_until = Time.realtimeSinceStartup + time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Here every operation finishes before it is handed back.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;

        public float progress => 1f;

        /// <summary>
        /// This flag is ignored here. In Unity, setting it to false holds a scene load at progress
        /// 0.9 until it is set back to true.
        /// </summary>
        public bool allowSceneActivation;
    }
}
