/*
 * At start, applies the saved sound and music switches, starts looping background track 0, sets up
 * the mouse handler and opens PanelMain at the Normal level. Each frame it then runs MainManager's
 * registered updates.
 */
using UnityEngine;

namespace nortebex
{
    /// <summary>
    /// 游戏场景公共脚本
    /// </summary>
    public class MainMono : MonoBehaviour
    {
        private MousePosHandle m_mousePosHandle;

        void Start()
        {
            //读取保存的音效、音乐开关
            ToolsManager.Instance.SwitchAudio(PlayerPrefs.GetString("FMouseSwitch") == "true");
            ToolsManager.Instance.PlayBgAudio(0);
            ToolsManager.Instance.SwitchBgAudio(PlayerPrefs.GetString("BGSoundSwitch") == "true");

            m_mousePosHandle = new MousePosHandle();
            m_mousePosHandle.SetCom(this);
            m_mousePosHandle.Init();

            UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal).SetCom(this);
        }

        void Update()
        {
            MainManager.Instance.Update();
        }
    }
}
