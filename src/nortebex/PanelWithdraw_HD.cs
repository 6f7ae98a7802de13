/*
 * Lets the player pick one of six withdrawal tiers and, for the first tier only, cash out points
 * through a WeChat login and two server calls. Picking a tier stores its index in currentIndex and
 * redraws the balance, requirement and button state from HD_DataManager's data. A withdrawal runs
 * __LoginWeChat, then __UsedOpenId2Server, then __ServerTakeBonus, each step started from the
 * previous step's callback. When the server reports success, isWithdraw3 is set, 3000 points are
 * deducted, and the result is saved.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelWithdraw_HD : BasePanel
    {

        private HD_JsonData hD_JsonData;

        private Button btnClose;
        private Button btnWithdraw;
        private Text txtMoneyQuan;
        private Text txtMoney;
        private Text txtYaoQiu;
        private Text txtInfo;

        private Transform grids;
        private Transform imgChoose;

        /// <summary>
        /// Filled in _AddEvent from the first six children of grids. The list index is the tier
        /// index held in currentIndex.
        /// </summary>
        private List<Button> btnTXs = new List<Button>();//0/1/2/3/4/5
        private int currentIndex;

        private int m_intMyOpenId;
        private int m_intMyUserId;

        public PanelWithdraw_HD()
        {

            ABpath("Panel_HD/PanelWithdraw_HD");
        }

        protected override void _OnInit()
        {
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;
            btnClose = m_myTran.Find("Panel/imgTop/btnClose").GetComponent<Button>();
            btnWithdraw = m_myTran.Find("Panel/imgDi/btnWithdraw").GetComponent<Button>();
            txtMoneyQuan = m_myTran.Find("Panel/imgBg/txtMoneyQuan").GetComponent<Text>();
            txtMoney = m_myTran.Find("Panel/imgBg/txtMoney").GetComponent<Text>();
            txtYaoQiu = m_myTran.Find("Panel/imgDi/txtYaoQiu").GetComponent<Text>();
            txtInfo = btnWithdraw.transform.GetChild(0).GetComponent<Text>();

            grids = m_myTran.Find("Panel/imgBg/img/Grids");
            // Marker found under grids and moved onto the selected tier's position by __UpdateUI.
            imgChoose = grids.Find("imgChoose");
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            for (int i = 0; i < 6; i++)
            {
                Button btn = grids.GetChild(i).GetComponent<Button>();
                btnTXs.Add(btn);
                btn.onClick.AddListener(() => { __BtnTX(btn); });
            }

            // Once the first tier has been withdrawn, the panel opens with the second tier
            // selected instead.
            if (hD_JsonData.isWithdraw3)
            {
                __BtnTX(btnTXs[1]);
            }
            else
            {
                __BtnTX(btnTXs[0]);
            }
            btnClose.onClick.AddListener(__BtnClose);
            btnWithdraw.onClick.AddListener(__BtnWithdraw);
        }

        private void __UpdateUI()
        {
            imgChoose.position = btnTXs[currentIndex].transform.position;
            txtMoneyQuan.text = hD_JsonData.moneyQuan + "";
            // Points are shown as money at 10000 points per unit, truncated to two decimals. For
            // example, 12345 gives 1.2345, times 100 is 123.45, truncated to 123, and shown as
            // 1.23.
            txtMoney.text = (Math.Truncate(hD_JsonData.moneyQuan / 10000f * 100f) / 100f) + "";

            // Tier 0 can be withdrawn only once. After isWithdraw3 is set, its button is disabled
            // and relabelled.
            if (hD_JsonData.isWithdraw3 && currentIndex == 0)
            {
                txtInfo.text = "已提现";
                btnWithdraw.interactable = false;
            }
            else
            {
                txtInfo.text = "立即提现";
                btnWithdraw.interactable = true;
            }


            // Requirement text for each tier. Only the tier 0 figure of 3000 is also checked, in
            // __BtnWithdraw.
            switch (currentIndex)
            {
                case 0:
                    txtYaoQiu.text = "3000";
                    break;
                case 1:
                    txtYaoQiu.text = "1000000";
                    break;
                case 2:
                    txtYaoQiu.text = "2000000";
                    break;
                case 3:
                    txtYaoQiu.text = "3000000";
                    break;
                case 4:
                    txtYaoQiu.text = "4000000";
                    break;
                case 5:
                    txtYaoQiu.text = "5000000";
                    break;
                default:
                    break;
            }
        }

        private void __BtnTX(Button btn)
        {
            // A button that is not in btnTXs leaves the selection unchanged.
            for (int i = 0; i < btnTXs.Count; i++)
            {

                if (btnTXs[i] == btn)
                {
                    currentIndex = i;
                    __UpdateUI();

                    return;
                }

            }
        }

        private void __BtnClose()
        {
            ToolsManager.Instance.PlayAudio(0);
            __CloseSelf();
        }

        private void __BtnWithdraw()
        {
            if (currentIndex < 0)
            {
                welvabex.LyGames.showToast("选择提现金额");
                Debug.Log("选择提现金额");
            }
            else
            {
                // All three conditions must hold to go on. Every other tier, and tier 0 once
                // withdrawn or below 3000 points, gets the not-reached toast instead.
                if (currentIndex == 0 && !hD_JsonData.isWithdraw3 && hD_JsonData.moneyQuan >= 3000)
                {
                    __LoginWeChat();
                }
                else
                {
                    welvabex.LyGames.showToast("未达到提现标准");
                    Debug.Log("未达到提现标准");
                }
            }
        }


        /** 1.登录微信 
        * 2.用微信Openid请求服务器
        * 3. 服务器响应
        * 4.用微信Openid请求提现**/
        private void __LoginWeChat()
        {
            // Login is tried only if the WeChat channel reports support. The success listener
            // parses openId into m_intMyOpenId and hands it to the server step.
            if (welvabex.LyAccount.isSupportLogin("wx") == true)
            {
                welvabex.OnLoginSuccessListener successListener = delegate (welvabex.LoginInfo data)
                {
                    int.TryParse(data.openId, out m_intMyOpenId);

                    __UsedOpenId2Server(m_intMyOpenId);

                };

                welvabex.OnLoginFailListener failListener = delegate (string data)
                {
                    welvabex.LyGames.showToast("登录微信失败");
                    Debug.Log("登录微信失败:" + data);
                };

                welvabex.LyAccount.login("wx", successListener, failListener);
            }
            else
            {
                welvabex.LyGames.showToast("本机不支持登录微信");
            }
        }

        private void __UsedOpenId2Server(int openId)
        {
            WeChatNetwork.WeChatSingleton.Instance.WeChatLogin(openId.ToString()
                , (info =>
                {


                    // The total_amount check comes before the code check, so a reported total of
                    // 190 or more stops here whatever the code is. Only code 0 below that total
                    // goes on to __ServerTakeBonus with the server's user_id.
                    if (info != null)
                    {
                        Debug.Log("服务器登录返回：" + info.code + "  id: " + info.data.user_id + "  Msg:" + info.msg);
                        if (info.data.total_amount >= 190)
                        {
                            welvabex.LyGames.showToast("提现超过总额");
                        }
                        else if (info.code == 0)
                        {
                            //成功          
                            __ServerTakeBonus(info.data.user_id);
                        }
                        else
                        {
                            welvabex.LyGames.showToast("错误码" + info.code);
                        }

                    }
                    else
                    {
                        welvabex.LyGames.showToast("登录返回无数据");
                    }
                }
            ));

        }
        private void __ServerTakeBonus(int userId)
        {
            int amount = 30;//提现额度（单位为 元/0.01）



            Debug.Log("开始提现");
            WeChatNetwork.WeChatSingleton.Instance.WeChatTakeBonus(userId, amount, true, (info =>
            {
                Debug.Log("服务器登录返回：" + info.code + "  Msg:" + info.msg);

                // On code 0, the flag and the 3000-point deduction are saved together and the UI
                // is redrawn, which disables the tier 0 button. Any other code changes nothing
                // locally.
                if (info.code == 0)
                {
                    welvabex.LyGames.showToast("提现成功");
                    hD_JsonData.isWithdraw3 = true;
                    hD_JsonData.moneyQuan -= 3000;
                    Singleton<HD_DataManager>.Instance.SaveByJson();
                    __UpdateUI();
                }
                else
                {
                    welvabex.LyGames.showToast("提现失败");
                }


            }));
        }


        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelWithdraw_HD>();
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
