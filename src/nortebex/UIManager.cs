/*
 * Tracks open panels, at most one per type, and one root object per panelLevel, under which
 * CreatePanel instantiates prefabs from Resources. Entries are keyed by the exact type argument,
 * so GetPanel and HidePanel find a panel only through the type it was opened as.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace nortebex
{
    /// <summary>
    /// 界面管理：打开、获取、关闭界面
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private Dictionary<Type, BasePanel> m_panels = new Dictionary<Type, BasePanel>();//已打开的界面
        private Dictionary<panelLevel, Transform> m_levels = new Dictionary<panelLevel, Transform>();//层级节点

        /// <summary>
        /// 打开界面，已打开则返回该界面
        /// </summary>
        public T ShowPanel<T>(panelLevel level = panelLevel.Normal) where T : BasePanel, new()
        {
            T panel = GetPanel<T>();
            if (panel == null)
            {
                panel = new T();
                // Recorded before Create, so a ShowPanel of this type made during Create returns
                // this instance instead of building a second one.
                m_panels[typeof(T)] = panel;
                panel.Create(level);
            }
            return panel;
        }

        /// <summary>
        /// 获取已打开的界面，没有则为空
        /// </summary>
        public T GetPanel<T>() where T : BasePanel
        {
            BasePanel panel;
            m_panels.TryGetValue(typeof(T), out panel);
            return panel as T;
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void HidePanel<T>() where T : BasePanel
        {
            T panel = GetPanel<T>();
            if (panel == null)
            {
                return;
            }
            panel.RemoveAtAll();
            panel.DestroyMyself();
            m_panels.Remove(typeof(T));
        }

        /// <summary>
        /// 创建界面对象，新界面在最上层
        /// </summary>
        public GameObject CreatePanel(string path, panelLevel level)
        {
            Transform parent;
            // Rebuilt when absent or when the stored root was destroyed, for example by a scene
            // load, since a destroyed Unity object compares equal to null. The new root is named
            // after the level, such as "Normal".
            if (!m_levels.TryGetValue(level, out parent) || parent == null)
            {
                parent = new GameObject(level.ToString()).transform;
                m_levels[level] = parent;
            }
            return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path), parent);
        }

        /// <summary>
        /// 刷新任务进度
        /// </summary>
        public void CheckTaskSchedule()
        {
            Singleton<HD_DataManager>.Instance.UpdataTaskType();
        }
    }
}
