/*
 * Panel loaded from "Panel/PanelText" that only caches DataManager's GameData on init. It adds no
 * listeners of its own, and __CloseSelf hides it through UIManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelText : BasePanel
    {
        private GameData data;

        public PanelText()
        {
            ABpath("Panel/PanelText");
        }

        protected override void _OnInit()
        {
            data = Singleton<DataManager>.Instance.data;
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
        }

        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelText>();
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
