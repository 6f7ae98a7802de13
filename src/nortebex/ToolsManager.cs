/*
 * Plays sound effects and looping background music through two AudioSources on one kept object,
 * and runs delayed callbacks timed in game time. The first read of Instance builds that object and
 * registers __Update with MainManager, so delays advance only while MainManager.Update runs each
 * frame. Switching sound off skips effects; switching music off mutes the track, which keeps
 * playing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace nortebex
{
    /// <summary>
    /// 工具：音效、背景音乐与延时调用
    /// </summary>
    public class ToolsManager : Singleton<ToolsManager>
    {
        private AudioSource m_bgAudio;//背景音乐
        private AudioSource m_audio;//音效
        private bool m_isAudio;//音效开关
        private List<strDelay> m_delays = new List<strDelay>();

        public ToolsManager()
        {
            GameObject go = new GameObject("ToolsManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            m_bgAudio = go.AddComponent<AudioSource>();
            m_audio = go.AddComponent<AudioSource>();
            MainManager.Instance.RegisterUpdate(__Update);
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        public void PlayAudio(int index)
        {
            if (m_isAudio)
            {
                // Clip path comes from the index: PlayAudio(2) loads "Audio/audio2".
                m_audio.PlayOneShot(Resources.Load<AudioClip>("Audio/audio" + index));
            }
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public void PlayBgAudio(int index)
        {
            m_bgAudio.clip = Resources.Load<AudioClip>("Audio/bg" + index);
            m_bgAudio.loop = true;
            m_bgAudio.Play();
        }

        /// <summary>
        /// 音效开关
        /// </summary>
        public void SwitchAudio(bool isOn)
        {
            m_isAudio = isOn;
        }

        /// <summary>
        /// 背景音乐开关
        /// </summary>
        public void SwitchBgAudio(bool isOn)
        {
            m_bgAudio.mute = !isOn;
        }

        /// <summary>
        /// 延时调用，按游戏时间计时
        /// </summary>
        public strDelay DelayCall(float time, Action callBack)
        {
            strDelay delay = new strDelay();
            delay.time = time;
            delay.callBack = callBack;
            m_delays.Add(delay);
            return delay;
        }

        /// <summary>
        /// 取消延时调用
        /// </summary>
        public void RemoveAllDelay(strDelay delay)
        {
            // Removes only the given delay; one that already fired or was removed is ignored.
            m_delays.Remove(delay);
        }

        private void __Update()
        {
            foreach (strDelay delay in m_delays.ToArray())
            {
                // Counts down by Time.deltaTime, so nothing fires while timeScale is 0, and a
                // delay of 0 fires on the next pass. Remove must succeed first, so a delay
                // cancelled by an earlier callback in the same pass does not fire, and none fires
                // twice.
                delay.time -= Time.deltaTime;
                if (delay.time <= 0 && m_delays.Remove(delay))
                {
                    delay.callBack();
                }
            }
        }
    }
}
