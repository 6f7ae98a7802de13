/*
 * Runs a prize wheel. Each spin uses one saved spin, picks a reward type by weighted random, and
 * turns the wheel button with DOTween toward the matching sector. When the turn completes, it
 * shows a tip or opens Panel_HD with a multiplier. Three milestone rows unlock as spins are used
 * and open Panel_HD when claimed. An auto-spin check, rescheduled every 0.5 seconds through
 * ToolsManager.DelayCall, spins on its own while the AiChou flag is on. isZhuaning blocks new
 * spins and leaving the panel during the two-second turn, and _RemoveAtAll stops both the check
 * loop and the gold refresh.
 */
using DG.Tweening;
using PathologicalGames;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelZhuanPan_HD : BasePanel
    {
        private HD_JsonData hD_JsonData;

        private Text txtGold;
        private Text txtReduiceCount;
        private Transform imgBg;
        private Transform taskGrids;

        private Button btnBack;
        private Button btnZhuan;
        private Button btnAiChou;
        private Button btnWithdraw;

        private Button btnHD_1;
        private Button btnHD_2;
        private Button btnHD_3;

        /// <summary>
        /// True from the start of a spin until the rotation tween completes. Spin, back and the
        /// auto-spin check all read it.
        /// </summary>
        private bool isZhuaning = false;

        int typeId;//指针指向类型
        /// <summary>
        /// Target sector angle in degrees. GetAwardType sets it together with typeId, and
        /// __BtnZhuanClick reads it for the tween.
        /// </summary>
        int angle;

        int percentWidth;
        int percentHeight;
        int percentLeft;
        int percentTop;

        /// <summary>
        /// Handle of the latest pending AIChou delay. It is replaced each time AIChou reschedules
        /// and released in _RemoveAtAll.
        /// </summary>
        strDelay str;

        int zhuanCount;//转动次数 控制广告次数

        #region 窗体初始化

        public PanelZhuanPan_HD()
        {
            ABpath("Panel_HD/PanelZhuanPan_HD");
        }

        protected override void _OnInit()
        {
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;
            txtGold = m_myTran.Find("Panel/imgTop/imgGold/txtGold").GetComponent<Text>();
            imgBg = m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg");
            txtReduiceCount = imgBg.Find("Bg/img/txtReduiceCount").GetComponent<Text>();
            btnBack = m_myTran.Find("Panel/imgTop/btnBack").GetComponent<Button>();

            btnWithdraw = m_myTran.Find("Panel/imgTop/imgGold/btnWithdraw").GetComponent<Button>();

            btnZhuan = imgBg.Find("Bg/btnZhuan").GetComponent<Button>();

            btnAiChou = imgBg.Find("Bg/btnAiChou").GetComponent<Button>();
            taskGrids = imgBg.Find("Bg/taskGrids");

            txtReduiceCount.text = "剩余次数：" + hD_JsonData.ZhuanPanCount;
            // The auto-spin toggle shows child 1 when on and child 2 when off. __BtnAIChou keeps
            // the same pair in step.
            btnAiChou.transform.GetChild(1).gameObject.SetActive(hD_JsonData.AiChou);
            btnAiChou.transform.GetChild(2).gameObject.SetActive(!hD_JsonData.AiChou);

            btnHD_1 = taskGrids.GetChild(0).GetChild(4).GetComponent<Button>();
            btnHD_2 = taskGrids.GetChild(1).GetChild(4).GetComponent<Button>();
            btnHD_3 = taskGrids.GetChild(2).GetChild(4).GetComponent<Button>();
            ZhuanPanSanHD();
            MainManager.Instance.RegisterUpdate(__Update);

            // Starts the self-rescheduling auto-spin check. The first check runs 0.5 seconds after
            // init.
            str = ToolsManager.Instance.DelayCall(0.5f, AIChou);
        }


        protected override void _AddEvent()
        {
            base._AddEvent();
            btnBack.onClick.AddListener(__BtnBack);
            btnZhuan.onClick.AddListener(__BtnZhuanClick);
            btnAiChou.onClick.AddListener(__BtnAIChou);
            btnHD_1.onClick.AddListener(() => { __BtnXJHD(0); });
            btnHD_2.onClick.AddListener(() => { __BtnXJHD(1); });
            btnHD_3.onClick.AddListener(() => { __BtnXJHD(2); });

            btnWithdraw.onClick.AddListener(__BtnWithdraw);
        }

        private void __BtnWithdraw()
        {
            ToolsManager.Instance.PlayAudio(0);
            //打开监督提现界面
            UIManager.Instance.ShowPanel<PanelWithdraw_HD>(panelLevel.Normal);
        }

        private void __Update()
        {
            // Gold text refreshes once every 30 frames rather than every frame.
            if (Time.frameCount % 30 == 0)
            {
                txtGold.text = hD_JsonData.moneyQuan + "";
            }
        }

        private void AIChou()
        {
            //中间两个弹窗不能点击转盘
            if (hD_JsonData.AiChou == true && UIManager.Instance.GetPanel<Panel_HD>() == null && !isZhuaning && hD_JsonData.ZhuanPanCount > 0)
            {
                __BtnZhuanClick();
            }
            // Reschedules itself every time, so the check repeats every 0.5 seconds until
            // _RemoveAtAll removes the delay. It spins only while the flag is on, no Panel_HD is
            // open, no spin is running and spins remain.
            str = ToolsManager.Instance.DelayCall(0.5f, AIChou);
        }




        #endregion 窗体初始化


        #region 转盘基础功能

        private void __BtnZhuanClick()
        {
            ToolsManager.Instance.PlayAudio(0);
            //判断是否正在转
            if (isZhuaning)
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
            }
            else if (hD_JsonData.ZhuanPanCount > 0)
            {
                //开始转动音效
                ToolsManager.Instance.PlayAudio(4);

                // The spin is spent and saved before the animation and before the reward is shown.
                isZhuaning = true;
                hD_JsonData.ZhuanPanCount--;
                Singleton<HD_DataManager>.Instance.SaveByJson();

                // Must run before the tween, because the target angle comes from its result.
                GetAwardType();
                Debug.Log("中奖种类" + typeId);
                // Rotation is reset first so the additive tween is measured from zero. For typeId
                // 2 with angle 135, the button ends at -945 ± 20 degrees, which is 135 ± 20 after
                // three full clockwise turns.
                btnZhuan.transform.rotation = Quaternion.identity;
                txtReduiceCount.text = "剩余次数：" + hD_JsonData.ZhuanPanCount;
                btnZhuan.transform.DORotate(new Vector3(0, 0, -1080 + UnityEngine.Random.Range(angle - 20f, angle + 20f)), 2, RotateMode.WorldAxisAdd).
                    OnComplete(() =>
                        {
                            isZhuaning = false;
                            // typeId 1 only shows a tip. Type 2 opens Panel_HD at multiplier 1,
                            // types 3 and 4 at 1.5, and type 5 at 2.
                            switch (typeId)
                            {
                                case 1:
                                    PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(4);
                                    break;
                                case 2:
                                    ActiveHD(1);
                                    break;
                                case 3:
                                    ActiveHD(1.5f);
                                    break;
                                case 4:
                                    ActiveHD(1.5f);
                                    break;
                                case 5:
                                    ActiveHD(2f);
                                    break;
                                default:
                                    break;
                            }
                        }
                );
                zhuanCount++;
            }
            else
            {
                //次数已使用，转动完毕
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(0);
            }
            // Milestone rows are redrawn after every press, whether or not a spin started.
            ZhuanPanSanHD();
        }

        private void __BtnAIChou()
        {//判断是否属于智能模式 
            ToolsManager.Instance.PlayAudio(0);

            // The toggle is saved at once, so the auto-spin choice persists.
            hD_JsonData.AiChou = !hD_JsonData.AiChou;
            Singleton<HD_DataManager>.Instance.SaveByJson();

            btnAiChou.transform.GetChild(1).gameObject.SetActive(hD_JsonData.AiChou);
            btnAiChou.transform.GetChild(2).gameObject.SetActive(!hD_JsonData.AiChou);

        }
        private void __BtnXJHD(int index)
        {
            //打开对应红包界面
            ToolsManager.Instance.PlayAudio(0);
            // Every milestone opens Panel_HD with type 3 and multiplier 1, then passes its index
            // (0 to 2) to ChooseCallBackHD.
            UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(3, 1);
            UIManager.Instance.GetPanel<Panel_HD>().ChooseCallBackHD(3, index);

        }
        /// <summary>
        /// Spins used are taken as 50 minus the remaining ZhuanPanCount, and rows 0, 1 and 2 unlock
        /// at 5, 15 and 50 used spins. With 38 remaining, 12 are used: row 0 shows its claim button
        /// (child 4), and rows 1 and 2 show child 3. A row whose ZhuanPanHD flag is set shows only
        /// child 5.
        /// </summary>
        public void ZhuanPanSanHD()
        {
            for (int i = 0; i < 3; i++)
            {
                //判断红包是否可领取 领取过后 按钮不处理点击事件
                switch (i)
                {
                    case 0:
                        taskGrids.GetChild(i).GetChild(1).GetComponent<Text>().text = "最高10000金币奖励 " + (50 - hD_JsonData.ZhuanPanCount) + "/5";
                        break;
                    case 1:
                        taskGrids.GetChild(i).GetChild(1).GetComponent<Text>().text = "最高50000金币奖励 " + (50 - hD_JsonData.ZhuanPanCount) + "/15";
                        break;
                    case 2:
                        taskGrids.GetChild(i).GetChild(1).GetComponent<Text>().text = "最高100000金币奖励 " + (50 - hD_JsonData.ZhuanPanCount) + "/50";
                        break;
                    default:
                        break;
                }
                if (hD_JsonData.ZhuanPanHD[i])
                {
                    taskGrids.GetChild(i).GetChild(3).gameObject.SetActive(false);
                    taskGrids.GetChild(i).GetChild(4).gameObject.SetActive(false);
                    taskGrids.GetChild(i).GetChild(5).gameObject.SetActive(true);
                }
                else
                {
                    switch (i)
                    {
                        case 0:
                            if ((50 - hD_JsonData.ZhuanPanCount) >= 5)
                            {
                                taskGrids.GetChild(i).GetChild(3).gameObject.SetActive(false);
                                taskGrids.GetChild(i).GetChild(4).gameObject.SetActive(true);
                            }
                            else
                            {
                                taskGrids.GetChild(i).GetChild(3).gameObject.SetActive(true);
                                taskGrids.GetChild(i).GetChild(4).gameObject.SetActive(false);
                            }
                            taskGrids.GetChild(i).GetChild(5).gameObject.SetActive(false);
                            break;
                        case 1:
                            if ((50 - hD_JsonData.ZhuanPanCount) >= 15)
                            {
                                taskGrids.GetChild(i).GetChild(3).gameObject.SetActive(false);
                                taskGrids.GetChild(i).GetChild(4).gameObject.SetActive(true);
                            }
                            else
                            {
                                taskGrids.GetChild(i).GetChild(3).gameObject.SetActive(true);
                                taskGrids.GetChild(i).GetChild(4).gameObject.SetActive(false);
                            }
                            taskGrids.GetChild(i).GetChild(5).gameObject.SetActive(false);
                            break;
                        case 2:
                            if ((50 - hD_JsonData.ZhuanPanCount) >= 50)
                            {
                                taskGrids.GetChild(i).GetChild(3).gameObject.SetActive(false);
                                taskGrids.GetChild(i).GetChild(4).gameObject.SetActive(true);
                            }
                            else
                            {
                                taskGrids.GetChild(i).GetChild(3).gameObject.SetActive(true);
                                taskGrids.GetChild(i).GetChild(4).gameObject.SetActive(false);
                            }
                            taskGrids.GetChild(i).GetChild(5).gameObject.SetActive(false);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        //相应倍数，概率
        void ActiveHD(float beishu)
        {
            // Range(1, 101) returns 1 to 100 inclusive. With caiShenCount at zero or below, 1 to
            // 35 picks type 1 and 36 to 100 picks type 3. Otherwise 1 to 15 picks type 1, 16 to 60
            // type 3, and 61 to 100 type 2. The multiplier is passed through unchanged.
            int result = UnityEngine.Random.Range(1, 101);

            if (hD_JsonData.caiShenCount <= 0)
            {
                //35%概率触发

                if (result <= 35)
                {
                    UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(1, beishu);
                }
                else
                {
                    UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(3, beishu);
                }
            }
            else
            {
                //15%小金库 45%财神 40%正常
                if (result <= 15)
                {
                    UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(1, beishu);
                }
                else if (result > 15 && result <= 60)
                {
                    UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(3, beishu);
                }
                else
                {
                    UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(2, beishu);

                }
            }
        }
        private void __BtnBack()
        {
            ToolsManager.Instance.PlayAudio(0);
            //转盘执行中不能退出
            if (isZhuaning)
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
                return;
            }
            else
            {
                UIManager.Instance.HidePanel<PanelZhuanPan_HD>();
            }
        }

        //先获取种类
        private void GetAwardType()
        {
            // Roll 1 to 100: 1 to 5 (5%) gives type 1 at ±45 degrees, 6 to 65 (60%) type 2 at
            // ±135, 66 to 80 (15%) type 3 at 0, 81 to 95 (15%) type 4 at 180, and 96 to 100 (5%)
            // type 5 at ±90. The sign is a coin flip from Range(0, 2), so each of the two mirrored
            // sectors is equally likely.
            int result = UnityEngine.Random.Range(1, 101);
            if (result <= 5)
            {
                typeId = 1;
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    angle = 45;
                }
                else
                {
                    angle = -45;
                }
            }
            else if (result <= 65)
            {
                typeId = 2;
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    angle = 135;
                }
                else
                {
                    angle = -135;
                }

            }
            else if (result <= 80)
            {
                typeId = 3;
                angle = 0;

            }
            else if (result <= 95)
            {
                typeId = 4;
                angle = 180;
            }
            else
            {
                typeId = 5;
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    angle = 90;
                }
                else
                {
                    angle = -90;
                }
            }
        }

        #endregion 转盘基础功能


        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelText>();
        }
        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__Update);
            // Each AIChou run schedules the next, so removing the latest handle ends the loop.
            if (str != null)
            {
                ToolsManager.Instance.RemoveAllDelay(str);
            }
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }

    }


}
