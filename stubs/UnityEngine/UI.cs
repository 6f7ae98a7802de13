// Stand-in for Unity's UI (UnityEngine.UI Button, Text, Image) and UnityEngine.Events: the state
// the project reads and writes, and the click listeners. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Sprite overrideSprite;

        /// <summary>Sizes the rect to the sprite's pixels.</summary>
        public void SetNativeSize()
        {
            if (overrideSprite != null && transform is RectTransform rect)
            {
                rect.sizeDelta = overrideSprite.m_size;
            }
        }
    }
}
