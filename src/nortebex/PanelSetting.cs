/*
 * Settings dialog with music and sound toggles kept in PlayerPrefs. Creating it reads the stored
 * flags to choose which of two child graphics each toggle shows, opens the first ad in
 * Const.AdList and sets Time.timeScale to 0; _OnDestroy sets it back to 1. Each button click flips
 * the stored string between "true" and "false", calls ToolsManager to switch the matching audio,
 * and swaps the graphics. Closing hides the panel through UIManager and closes banner ads.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelSetting : BasePanel
    {
        private Button btnYinYue;
        private Button btnYinXiao;
        private Transform btnYinYueBg;
        private Transform btnYinXiaoBg;

        private Button m_btnClose;

        public PanelSetting()
        {
            // Asset path that Create loads from.
            ABpath("Panel/PanelSetting");
        }
        protected override void _OnInit()
        {
            btnYinYueBg = m_myTran.Find("bg/btnYinYueBg");
            btnYinXiaoBg = m_myTran.Find("bg/btnYinXiaoBg");
            btnYinYue = m_myTran.Find("bg/btnYinYueBg/btnYinYue").GetComponent<Button>();
            btnYinXiao = m_myTran.Find("bg/btnYinXiaoBg/btnYinXiao").GetComponent<Button>();
            m_btnClose = m_myTran.Find("bg/btnClose").GetComponent<Button>();
                // Only the exact string "true" counts as on, so a missing key shows the off
                // graphic, child 1.
                if (PlayerPrefs.GetString("BGSoundSwitch") == "true")
                {
                    btnYinYueBg.GetChild(0).gameObject.SetActive(true);
                    btnYinYueBg.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    btnYinYueBg.GetChild(0).gameObject.SetActive(false);
                    btnYinYueBg.GetChild(1).gameObject.SetActive(true);
                }
                if (PlayerPrefs.GetString("FMouseSwitch") == "true")
                {
                    btnYinXiaoBg.GetChild(0).gameObject.SetActive(true);
                    btnYinXiaoBg.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    btnYinXiaoBg.GetChild(0).gameObject.SetActive(false);
                    btnYinXiaoBg.GetChild(1).gameObject.SetActive(true);
                }
                welvabex.LyAds.openAd(Singleton<Const>.Instance.AdList[0]);
                // Pauses time-scaled game time while the panel is open; only _OnDestroy restores
                // it.
                Time.timeScale = 0;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__OnClick);
            btnYinYue.onClick.AddListener(BtnYinYueClick);
            btnYinXiao.onClick.AddListener(BtnYinXiaoClick);
        }

        void BtnYinYueClick()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Child 0 is shown for on and child 1 for off, kept in step with the stored key on
            // every click.
            if (PlayerPrefs.GetString("BGSoundSwitch") == "true")
            {
                PlayerPrefs.SetString("BGSoundSwitch","false");
                ToolsManager.Instance.SwitchBgAudio(false);
                btnYinYueBg.GetChild(0).gameObject.SetActive(false);
                btnYinYueBg.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetString("BGSoundSwitch", "true");
                // Turning music on starts background track 0 before enabling it; turning it off
                // only switches it off.
                ToolsManager.Instance.PlayBgAudio(0);
                ToolsManager.Instance.SwitchBgAudio(true);
                btnYinYueBg.GetChild(0).gameObject.SetActive(true);
                btnYinYueBg.GetChild(1).gameObject.SetActive(false);
            }
        }

        void BtnYinXiaoClick()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Same flip pattern as the music button, for the FMouseSwitch key and SwitchAudio.
            if (PlayerPrefs.GetString("FMouseSwitch") == "true"   )
            {
                PlayerPrefs.SetString("FMouseSwitch", "false");
                ToolsManager.Instance.SwitchAudio(false);
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(false);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetString("FMouseSwitch", "true");
                ToolsManager.Instance.SwitchAudio(true);
                btnYinXiaoBg.GetChild(0).gameObject.SetActive(true);
                btnYinXiaoBg.GetChild(1).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 音效
        /// </summary>
        /// <param name="isOn"></param>
        private void __TogYinXiaoChange(bool isOn)
        {
            ToolsManager.Instance.PlayAudio(3);
            // Toggle-style variant that writes the same key; it switches audio only when turning
            // off and leaves the graphics untouched.
            PlayerPrefs.SetString("FMouseSwitch", isOn ? "true" : "false");
            if (isOn == false) {
                ToolsManager.Instance.SwitchAudio(false);
            }
        }

        /// <summary>
        /// 音乐
        /// </summary>
        /// <param name="isOn"></param>
        private void __TogYinYueChange(bool isOn)
        {
            ToolsManager.Instance.PlayAudio(3);
            PlayerPrefs.SetString("BGSoundSwitch", isOn ? "true" : "false");
            // Starts track 0 whatever isOn is, then switches background audio off when isOn is
            // false.
            ToolsManager.Instance.PlayBgAudio(0);
            if (isOn == false)
            {
                ToolsManager.Instance.SwitchBgAudio(false);
            }
        }

        private void __OnClick()
        {
            ToolsManager.Instance.PlayAudio(0);
                    // Hiding goes through UIManager; timeScale is restored in _OnDestroy, not
                    // here.
                    UIManager.Instance.HidePanel<PanelSetting >();
            welvabex.LyAds.closeAllBannerAd();
            
        }

        protected override void _RemoveAtAll()
        {

        }

     
        protected override void _OnDestroy()
        {
            base._OnDestroy();
            // Resumes the game time paused in _OnInit.
            Time.timeScale = 1;
        }



    }
}
