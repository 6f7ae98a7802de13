/*
 * Presents a reward popup. ChooseHDType shows one of four card layouts for types 0 to 3, or the
 * opened view for higher types, and sets the coin amount. Card buttons play a rewarded ad whose
 * reward callback credits the coins and switches to the opened view. hd_Type, goldCount, maxGold
 * and isOpenHD carry state from ChooseHDType to the handlers and the close logic. ChooseCallBackHD
 * must follow ChooseHDType, which resets callBackHD and call_Index. An express ad is laid out and
 * opened in _OnInit, then closed and preloaded again on destroy.
 */
using DG.Tweening;
using welvabex;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace nortebex
{
    public class Panel_HD : BasePanel
    {
        private Button btnBack;
        private Button btnADLing;
        private Button btnADChai;
        private Button btnADKai;
        private Button btnADDouble;

        private GameObject opend_HD;

        private Transform grids;
        private HD_JsonData hD_JsonData;

        private Text txtGoldCount;
        private Text txtMyGold;
        private Text txtGoldCount_xj;
        private Text txtMyGold_xj;
        private Text txtDouble_xj;
        private Text txtShangXian_Cai;
        private Text txtReduiceCount;
        private Text txtShangXian_Fu;

        public Panel_HD()
        {
            ABpath("Panel_HD/Panel_HD");
        }

        protected override void _OnInit()
        {
            isOpenHD = false;
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;

            btnBack = m_myTran.Find("Panel/btnBack").GetComponent<Button>();
            grids = m_myTran.Find("Panel/grids");
            opend_HD = m_myTran.Find("Panel/opend_HD").gameObject;

            btnADLing = grids.Find("newPlayer_HD/btnADLing").GetComponent<Button>();
            btnADChai = grids.Find("fuQi_HD/btnADChai").GetComponent<Button>();
            btnADKai = grids.Find("caiShen_HD/btnADKai").GetComponent<Button>();
            btnADDouble = grids.Find("xianJin_HD/btnADDouble").GetComponent<Button>();

            txtGoldCount = opend_HD.transform.Find("txtGoldCount").GetComponent<Text>();
            txtMyGold = opend_HD.transform.Find("txtMyGold").GetComponent<Text>();

            txtGoldCount_xj = grids.Find("xianJin_HD/txtGoldCount_xj").GetComponent<Text>();
            txtMyGold_xj = grids.Find("xianJin_HD/txtMyGold_xj").GetComponent<Text>();
            txtDouble_xj = grids.Find("xianJin_HD/btnADDouble/txtDouble_xj").GetComponent<Text>();

            txtShangXian_Cai = grids.Find("caiShen_HD/txtShangXian_Cai").GetComponent<Text>();
            txtReduiceCount = grids.Find("caiShen_HD/Image/txtReduiceCount").GetComponent<Text>();

            txtShangXian_Fu = grids.Find("fuQi_HD/txtShangXian_Fu").GetComponent<Text>();

            // Must run before __OpenExpressAd, which reads the percent fields it fills.
            __Calculation();

            __OpenExpressAd();
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            btnBack.onClick.AddListener(() =>
            {
                __CloseSelf_Quan(isOpenHD);
            });

            // Each handler reads goldCount when clicked, so it pays the amount from the latest
            // ChooseHDType, including the halved type 1 value; the double button pays twice that.
            btnADLing.onClick.AddListener(() =>
            {
                __ADOpen(goldCount);
            });

            btnADDouble.onClick.AddListener(() =>
            {
                __ADOpen(goldCount * 2);
            });
            btnADKai.onClick.AddListener(() =>
            {
                __ADOpen(goldCount);
            });
            btnADChai.onClick.AddListener(() =>
            {
                __ADOpen(goldCount);
            });
        }



        /// <summary>
        /// Express ad size and position in thousandths of the screen, filled by __Calculation.
        /// </summary>
        private int percentWidth;
        private int percentHeight;
        private int percentLeft;
        private int percentTop;

        private int hd_Type;
        private int goldCount;
        private int maxGold;

        /// <summary>
        /// When false on back, a close of types 1 to 3 counts toward the interstitial ad; a paid
        /// reward or types 1 and 4 set it true.
        /// </summary>
        private bool isOpenHD;

        public int NextPanelType;
        /// <summary>
        /// With int arguments Random.Range excludes the upper bound, so isWithdraw3 gives 1000 to
        /// 2199 and the default gives 150 to 199 times beishu, such as 180 with beishu 1.5 giving
        /// 270.
        /// </summary>
        public void ChooseHDType(int type = 0, float beishu = 1, int count = -1)
        {
            callBackHD = 0;
            call_Index = 0;
            ToolsManager.Instance.PlayAudio(1);
            isOpenHD = false;
            hd_Type = type;
            OpenChooseHD(type);
            if (type == 0)
            {
                goldCount = 500;
            }
            else
            {
                if (hD_JsonData.isWithdraw3)
                {
                    maxGold = 2200;
                    goldCount = Random.Range(1000, 2200);
                }
                else
                {
                    maxGold = 1000;
                    goldCount = (int)(Random.Range(150, 200) * beishu);
                }

                // count above 0 overrides both branches, capping the card at 150 to 199 whatever
                // isWithdraw3 or beishu are.
                if (count > 0)
                {
                    maxGold = 200;
                    goldCount = Random.Range(150, 200);
                }
            }
            switch (type)
            {
                case 0:
                    break;

                case 1:
                    isOpenHD = true;
                    // Type 1 pays half at once: 180 becomes 90, credited and saved now, while the
                    // double button offers 180 more through the ad.
                    goldCount = goldCount / 2;
                    hD_JsonData.moneyQuan += goldCount;
                    Singleton<HD_DataManager>.Instance.SaveByJson();

                    txtGoldCount_xj.text = "" + goldCount;
                    txtMyGold_xj.text = "我的余额" + hD_JsonData.moneyQuan + "金币";

                    txtDouble_xj.text = "再领" + goldCount * 2 + "金币";
                    break;

                case 2:
                    // Spent as soon as the card is shown, before any ad is watched.
                    hD_JsonData.caiShenCount--;
                    Singleton<HD_DataManager>.Instance.SaveByJson();

                    txtReduiceCount.text = "今日只剩" + hD_JsonData.caiShenCount + "次";

                    break;

                case 3:


                    txtShangXian_Fu.text = "" + maxGold;

                    break;

                case 4:
                    isOpenHD = true;
                    break;
            }
        }

        int callBackHD;
        int call_Index;
        /// <summary>
        /// callHd picks the extra bookkeeping __ADEnd does on reward; index is the array slot for
        /// cases 3 and 4.
        /// </summary>
        public void ChooseCallBackHD(int callHd, int index = 0)
        {
            callBackHD = callHd;
            call_Index = index;
        }

        /// <summary>
        /// Types 0 to 3 show the grid with only child i equal to type active; higher types hide the
        /// grid and show opend_HD.
        /// </summary>
        private void OpenChooseHD(int type)
        {
            if (type > 3)
            {
                grids.gameObject.SetActive(false);
                opend_HD.SetActive(true);
            }
            else
            {
                grids.gameObject.SetActive(true);
                opend_HD.SetActive(false);
                for (int i = 0; i < 4; i++)
                {
                    grids.GetChild(i).gameObject.SetActive(i == type);
                }
            }
        }

        private void __UpdataGrids(int count)
        {
            for (int i = 0; i < grids.childCount; i++)
            {
                grids.GetChild(i).GetChild(2).gameObject.SetActive(i < count);
            }
        }

        private bool __CanSign()
        {
            return !Singleton<HD_DataManager>.Instance.JudgeTime(hD_JsonData.lastSignDate);
        }


        /// <summary>
        /// money is fixed when the button is pressed. Coins are granted from the close callback of a
        /// rewarded ad; a failed open only shows a toast.
        /// </summary>
        private void __ADOpen(int money)
        {
            ToolsManager.Instance.PlayAudio(0);
            OpenAdResultCallback resultCallback = (isSuccess) =>
            {
                if (!isSuccess)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };

            OnAdClosedCallback adClosedCallback = (isReward) =>
            {
                if (isReward)
                {
                    __ADEnd(money);
                }
            };
            LyAds.openAd(Singleton<Const>.Instance.AdList[2], resultCallback, adClosedCallback);
        }

        /// <summary>
        /// Runs only after a rewarded close; for hd_Type 0 it also clears isNewPlayerHD and saves.
        /// </summary>
        private void __ADEnd(int money)
        {
            __OpenHD(money);
            if (hd_Type == 0)
            {
                hD_JsonData.isNewPlayerHD = false;
                Singleton<HD_DataManager>.Instance.SaveByJson();
            }

            isOpenHD = true;
            // A callBackHD of 0 or any unmatched value adds nothing beyond the coins.
            switch (callBackHD)
            {
                case 1:  //签到
                hD_JsonData.lastSignDate = Singleton<HD_DataManager>.Instance.GetToday();
                    Singleton<HD_DataManager>.Instance.SaveByJson();
                    break;
                case 2:
                    hD_JsonData.freeHD--;
                    Singleton<HD_DataManager>.Instance.SaveByJson();
                    break;
                case 3:    //转盘领取
                    hD_JsonData.ZhuanPanHD[call_Index] = true;
                    Singleton<HD_DataManager>.Instance.SaveByJson();
                    // Expects PanelZhuanPan_HD to be open, since the GetPanel result is used
                    // directly.
                    UIManager.Instance.GetPanel<PanelZhuanPan_HD>().ZhuanPanSanHD();
                    break;
                case 4://话费领取
                    hD_JsonData.GetPhoneHD[call_Index] = true;
                    Singleton<HD_DataManager>.Instance.SaveByJson();
                    break;
            }
        }

        private void __OpenHD(int money)
        {
            OpenChooseHD(4);
            // Clearing first lets DOText type the new balance from empty over one second.
            txtMyGold.text = "";
            hD_JsonData.moneyQuan += money;
            Singleton<HD_DataManager>.Instance.SaveByJson();

            txtGoldCount.text = "" + money;
            txtMyGold.DOText("我的余额" + hD_JsonData.moneyQuan + "金币", 1);
        }

        private void __OpenXJ_XunBao(int money)
        {
        }
        private void __OpenXJ_YaoJiang(int money)
        {
        }


        private void __CloseSelf_Quan(bool isOpen = true)
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<Panel_HD>();

            // Only unrewarded closes of types 1 to 3 advance the shared counter; each even value
            // opens AdList[1], so counts 1 and 3 pass and counts 2 and 4 show it.
            if (!isOpen && hd_Type >= 1 && hd_Type <= 3)
            {
                Singleton<Const>.Instance.chaping_count++;
                if (Singleton<Const>.Instance.chaping_count % 2 == 0)
                {
                    Debug.Log("打开原生");
                    LyAds.openAd(Singleton<Const>.Instance.AdList[1]);
                }
            }
        }
        private void __CloseSelf_XJ()
        {
            ToolsManager.Instance.PlayAudio(0);
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            __CloseExpressAd();
            base._OnDestroy();
        }
        #region 广告
        /// <summary>
        /// Maps the AdPage rect from a 1080 by 2248 layout to thousandths of the screen; width
        /// reduces to sizeDelta.x / 1080 and height to sizeDelta.y / 2248. On 1080 by 2400 with
        /// size 900 by 600: width 833, height 266, left 83, top (1200 + 106) / 2400 gives 544.
        /// </summary>
        private void __Calculation()
        {
            RectTransform rect = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            Vector2 v = new Vector2(Screen.width, Screen.height);
            // Screens wider than about 16:9 get a width scaled by 0.9, left moved 62 pixels and a
            // top offset of half height minus 16 instead of plus 106.
            if ((float)Screen.height / Screen.width < 1.77f)
            {
                percentWidth = (int)((rect.sizeDelta.x * (Screen.width / 1080f) / Screen.width) * 0.9f * 1000f);
                percentHeight = (int)((rect.sizeDelta.y * (Screen.height / 2248f) / Screen.height) * 1000);
                percentLeft = (int)((((v.x - rect.sizeDelta.x * (Screen.width / 1080f)) / 2f) + 62f) / Screen.width * 1000f);
                percentTop = (int)((v.y / 2f - 16) / Screen.height * 1000);

                return;
            }

            percentWidth = (int)((rect.sizeDelta.x * (Screen.width / 1080f) / Screen.width) * 1000f);
            percentHeight = (int)((rect.sizeDelta.y * (Screen.height / 2248f) / Screen.height) * 1000);
            percentLeft = (int)(((v.x - rect.sizeDelta.x * (Screen.width / 1080f)) / 2f) / Screen.width * 1000f);
            percentTop = (int)((v.y / 2f + 106f) / Screen.height * 1000);
        }

        private void __OpenExpressAd()
        {
            OpenAdResultCallback resultCallback = (isSuccess) => {
                if (!isSuccess)
                {
                    Debug.Log("加载广告失败");
                    return;
                }
                Debug.Log("加载广告成功");
            };

            OnAdClosedCallback adClosedCallback = (isReward) => {
            };
       
            LyAds.openExpressAd("express", percentWidth, percentHeight, percentLeft, percentTop, resultCallback, adClosedCallback);
        }
        private void __LoadExpressAd()
        {
            LyAds.loadExpressAd("express", percentWidth, percentHeight);
        }
        /// <summary>
        /// Closing and reloading the express slot at the same size leaves an ad loaded for the next
        /// open.
        /// </summary>
        private void __CloseExpressAd()
        {
            LyAds.closeAd("express");
            Debug.Log("关闭广告后直接再加载广告");
            __LoadExpressAd();
        }
        #endregion
    }
}
