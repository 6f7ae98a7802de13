/*
 * Keeps the per-frame callbacks that MainMono's Update runs through Update. MouseUp only logs the
 * released object and the two positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace nortebex
{
    /// <summary>
    /// 主管理：每帧更新的注册与鼠标抬起
    /// </summary>
    public class MainManager : Singleton<MainManager>
    {
        private List<Action> m_updates = new List<Action>();

        public void RegisterUpdate(Action update)
        {
            m_updates.Add(update);
        }

        public void UnregisterUpdate(Action update)
        {
            m_updates.Remove(update);
        }

        /// <summary>
        /// 每帧执行，执行中可以注册或移除
        /// </summary>
        public void Update()
        {
            // Runs over a copy so callbacks may register or unregister others. The Contains check
            // skips one removed earlier in this pass, and a newly added one first runs next frame.
            foreach (Action update in m_updates.ToArray())
            {
                if (m_updates.Contains(update))
                {
                    update();
                }
            }
        }

        /// <summary>
        /// 鼠标抬起
        /// </summary>
        public void MouseUp(Transform tran, Vector3 startPos, Vector3 endPos)
        {
            Debug.Log("抬起：" + tran.name + " " + startPos + " " + endPos);
        }
    }
}
