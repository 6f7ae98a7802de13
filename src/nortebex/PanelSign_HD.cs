/*
 * Shows a sign-in streak and lets the player sign once per allowed period by watching a rewarded
 * ad. signCount sets how many cells are marked, and lastSignDate, checked through
 * HD_DataManager.JudgeTime, decides whether the sign button appears. A rewarded sign calls
 * AddWithdrawReq(1), stamps today's date, advances and saves the count, and opens Panel_HD in its
 * opened view.
 */
using welvabex;
using UnityEngine;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelSign_HD : BasePanel
    {
        private Button btnClose;
        private Button btnSign;
        private Transform grids;
        private HD_JsonData hD_JsonData;

        public PanelSign_HD()
        {
            ABpath("Panel_HD/PanelSign_HD");
        }

        protected override void _OnInit()
        {
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;

            btnClose = m_myTran.Find("Panel/btnClose").GetComponent<Button>();
            btnSign = m_myTran.Find("Panel/btnSign").GetComponent<Button>();

            grids = m_myTran.Find("Panel/grids");

            if (__CanSign())
            {
                btnSign.gameObject.SetActive(true);
                // A finished streak of 7 is reset to 0 and saved only when a new sign is possible,
                // so the seventh mark stays visible until then.
                if (hD_JsonData.signCount < 7)
                {
                    __UpdataGrids(hD_JsonData.signCount);
                }
                else
                {
                    hD_JsonData.signCount = 0;
                    Singleton<HD_DataManager>.Instance.SaveByJson();
                    __UpdataGrids(0);
                }
            }
            else
            {
                btnSign.gameObject.SetActive(false);
                __UpdataGrids(hD_JsonData.signCount);
            }
        }


        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__CloseSelf);
            btnSign.onClick.AddListener(__SignAD);
        }



        /// <summary>
        /// Shows child 2 of the first count cells and hides it on the rest; count 3 marks cells 0,
        /// 1 and 2.
        /// </summary>
        private void __UpdataGrids(int count)
        {
            for (int i = 0; i < grids.childCount; i++)
            {
                grids.GetChild(i).GetChild(2).gameObject.SetActive(i < count);
            }
        }

        /// <summary>
        /// Signing is allowed when JudgeTime returns false for the stored date.
        /// </summary>
        private bool __CanSign()
        {
            return !Singleton<HD_DataManager>.Instance.JudgeTime(hD_JsonData.lastSignDate);
        }

        private void __SignAD()
        {
            ToolsManager.Instance.PlayAudio(0);
            LyAds.openAd(Singleton<Const>.Instance.AdList[2], (bool isSuccess) =>
            {
                if (!isSuccess)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            },
            (bool isReward) =>
            {
                // As in Panel_HD, signing happens only when isReward is true.
                if (isReward)
                {
                    Sign();
                    LyAnalytics.eventNum("qd_second");
                }
            });
        }

        private void Sign()
        {
            // Checked again because the ad callback arrives later than the button press.
            if (__CanSign())
            {
                Singleton<HD_DataManager>.Instance.AddWithdrawReq(1);
                hD_JsonData.lastSignDate = Singleton<HD_DataManager>.Instance.GetToday();
                hD_JsonData.signCount++;

                Singleton<HD_DataManager>.Instance.SaveByJson();

                __UpdataGrids(hD_JsonData.signCount);
                btnSign.gameObject.SetActive(false);

                // Type 5 has no case in ChooseHDType, so it only switches Panel_HD to its opened
                // view; GetPanel right after ShowPanel reaches that instance.
                UIManager.Instance.ShowPanel<Panel_HD>();
                UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(5);

                Singleton<HD_DataManager>.Instance.UpdateTask(5);
            }
        }
        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelSign_HD>();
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
