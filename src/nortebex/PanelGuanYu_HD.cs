/*
 * Shows an about screen whose two buttons open the user agreement and privacy policy through
 * LyGames and whose back button hides the panel; each press plays audio 0 first.
 */
using welvabex;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelGuanYu_HD : BasePanel
    {
        //  隐私协议  用户协议
        private Button btnXieYi;
        private Button btnYinSi;

        private Button btnBack;

        public PanelGuanYu_HD()
        {
            ABpath("Panel_HD/PanelGuanYu_HD");
        }

        /// <summary>
        /// Looks up the three buttons under the prefab's Panel node; _AddEvent depends on them
        /// being assigned here first.
        /// </summary>
        protected override void _OnInit()
        {
            btnXieYi = m_myTran.Find("Panel/imgxy/btnXieYi").GetComponent<Button>();
            btnYinSi = m_myTran.Find("Panel/imgys/btnYinSi").GetComponent<Button>();
            btnBack = m_myTran.Find("Panel/imgTop/btnBack").GetComponent<Button>();
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            btnXieYi.onClick.AddListener(__BtnProtocol);
            btnYinSi.onClick.AddListener(__BtnPrivacy);
            btnBack.onClick.AddListener(__CloseSelf);
        }

        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelGuanYu_HD>();
        }

        private void __BtnProtocol()
        {
            ToolsManager.Instance.PlayAudio(0);
            LyGames.openUserAgreement();
        }

        private void __BtnPrivacy()
        {
            ToolsManager.Instance.PlayAudio(0);
            LyGames.openPrivacyPolicy();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }
    }
}
