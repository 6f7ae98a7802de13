// Stand-in for DOTween (DG.Tweening): the tweens the project starts (DOMove, DORotate, DOText) with
// SetEase and OnComplete, run each frame on game time by a kept "[DOTween]" object, as DOTween runs
// its own. A tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>
        /// Only two curves exist in this stub; DOTween's Ease offers many more, such as Linear.
        /// </summary>
        OutQuad,
        OutCubic,
    }

    public enum RotateMode
    {
        WorldAxisAdd = 3,
    }

    public class Tweener
    {
        private readonly Component m_target;
        private readonly float m_duration;
        private readonly Action<float> m_apply;
        private float m_elapsed;
        private Ease m_ease = Ease.OutQuad;
        private TweenCallback m_onComplete;

        internal Tweener(Component target, float duration, Action<float> apply)
        {
            m_target = target;
            m_duration = duration;
            m_apply = apply;
            DOTweenComponent.__Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            m_ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            m_onComplete = action;
            return this;
        }

        /// <summary>Moves the tween on by deltaTime; false once it has ended.</summary>
        internal bool __Step(float deltaTime)
        {
            if (m_target == null)
            {
                return false;
            }
            m_elapsed += deltaTime;
            float t = m_duration <= 0 ? 1 : Math.Min(1, m_elapsed / m_duration);
            float eased = m_ease == Ease.OutCubic ? 1 - (1 - t) * (1 - t) * (1 - t) : 1 - (1 - t) * (1 - t);
            m_apply(eased);
            if (t < 1)
            {
                return true;
            }
            m_onComplete?.Invoke();
            return false;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent s_instance;
        private readonly List<Tweener> m_tweens = new List<Tweener>();

        internal static void __Add(Tweener tween)
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_instance = go.AddComponent<DOTweenComponent>();
            }
            s_instance.m_tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tweener tween in m_tweens.ToArray())
            {
                if (!tween.__Step(Time.deltaTime))
                {
                    m_tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(target, duration, t => target.position = start + (endValue - start) * t);
        }

        /// <summary>WorldAxisAdd: turns by endValue from where it is.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // The mode is ignored in this stub: the turn always adds endValue to the current Euler
            // angles and blends them linearly, while DOTween applies the rotation as the given
            // RotateMode says.
            Vector3 start = target.rotation.eulerAngles;
            return new Tweener(target, duration, t => target.rotation = new Quaternion { eulerAngles = start + endValue * t });
        }

        /// <summary>Types endValue in over duration.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return new Tweener(target, duration, t => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * t)));
        }
    }
}
