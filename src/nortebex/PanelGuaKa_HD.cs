/*
 * Runs a six-cell scratch card: each card randomizes which prize sprite each cell of Grids shows.
 * A scratch spends one GuaKaCount and plays the mask animation; 1.8 seconds later __Delay rerolls
 * the cells and opens Panel_HD with a randomly chosen reward type. isZhuaning is the shared lock
 * that blocks scratching and leaving while the animation runs. A loop started in _OnInit polls
 * every half second and scratches on its own when AiChou is set. A per-frame update refreshes the
 * labels, and _RemoveAtAll unregisters it and cancels the pending loop call.
 */
using welvabex;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelGuaKa_HD : BasePanel
    {
        private Image mask;

        private Text txtGold;
        private Text txtReduice;

        private Button btnGua;
        private Button btnBack;

        private Button btnAiChou;

        private Button btnWithdraw;

        private Transform Grids;

        private Animator maskAnimator;


        /// <summary>
        /// Shared persisted data from HD_DataManager; in this panel each change to it is followed
        /// by SaveByJson.
        /// </summary>
        private HD_JsonData hD_JsonData;

        /// <summary>
        /// True from a started scratch until __Delay runs 1.8 seconds later; while set, scratch and
        /// back presses only spawn tip 7.
        /// </summary>
        private bool isZhuaning;

        /// <summary>
        /// Working pool of prize codes that LoadJiangPin fills with six entries and drains to empty
        /// on every reroll.
        /// </summary>
        List<int> jiang_List = new List<int>();

        public PanelGuaKa_HD()
        {
            ABpath("Panel_HD/PanelGuaKa_HD");
        }

        protected override void _OnInit()
        {
            hD_JsonData = Singleton<HD_DataManager>.Instance.data;

            txtGold = m_myTran.Find("Panel/imgTop/imgGold/txtGold").GetComponent<Text>();
            txtReduice = m_myTran.Find("Panel/Image/txtReduice").GetComponent<Text>();
            mask = m_myTran.Find("Panel/Image/mask").GetComponent<Image>();
            btnGua = m_myTran.Find("Panel/Image/btnGua").GetComponent<Button>();
            Grids = m_myTran.Find("Panel/Image/Grids");

            btnBack = m_myTran.Find("Panel/imgTop/btnBack").GetComponent<Button>();
            btnAiChou = m_myTran.Find("Panel/Image/btnAiChou").GetComponent<Button>();
            btnWithdraw = m_myTran.Find("Panel/imgTop/imgGold/btnWithdraw").GetComponent<Button>();

            maskAnimator = mask.GetComponent<Animator>();

            isZhuaning = false;

            LoadJiangPin();

            // Starts the AIChou loop after one second; str holds the handle of the pending call so
            // _RemoveAtAll can cancel it.
            str = ToolsManager.Instance.DelayCall(1f, AIChou);

            // Children 1 and 2 of the button show the on and off states of AiChou, so exactly one
            // of them is visible.
            btnAiChou.transform.GetChild(1).gameObject.SetActive(hD_JsonData.AiChou);
            btnAiChou.transform.GetChild(2).gameObject.SetActive(!hD_JsonData.AiChou);

            MainManager.Instance.RegisterUpdate(__Update);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();

            btnGua.onClick.AddListener(__BtnGuaKa);
            btnBack.onClick.AddListener(__BtnBack);
            btnAiChou.onClick.AddListener(__BtnAIChou);
            btnWithdraw.onClick.AddListener(__BtnWithdraw);
        }
        #region 按钮
        private void __BtnWithdraw()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelWithdraw_HD>();
        }
        strDelay str;
        /// <summary>
        /// Scratches only while auto-scratch is on, no Panel_HD is open, no scratch is running and
        /// a count is left.
        /// It reschedules every time, so the loop runs until cancelled.
        /// </summary>
        private void AIChou()
        {
            if (hD_JsonData.AiChou && UIManager.Instance.GetPanel<Panel_HD>()==null && !isZhuaning && hD_JsonData.GuaKaCount > 0)
            {
                __BtnGuaKa();
            }
            str = ToolsManager.Instance.DelayCall(0.5f, AIChou);
        }
        private void __Update()
        {
            // Runs every frame through RegisterUpdate, so the labels follow moneyQuan and
            // GuaKaCount without explicit refresh calls.
            txtGold.text = "" + hD_JsonData.moneyQuan;
            txtReduice.text = "剩余次数:" + hD_JsonData.GuaKaCount;
        }
        /// <summary>
        /// Builds six prize codes, 0 to 3 copies of 1, 1 to 3 copies of 0 and random codes 2 to 4
        /// for the rest, then deals them into the cells in random order; red 2 and gold 1 give
        /// keyong 3 and a list such as [1,1,0,3,2,4].
        /// </summary>
        private void LoadJiangPin()
        {
            jiang_List.Clear();
            int red = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < red; i++)
            {
                jiang_List.Add(1);
            }

            int gold = UnityEngine.Random.Range(1, 4);
            for (int i = 0; i < gold; i++)
            {
                jiang_List.Add(0);
            }

            // Never negative: red is at most 3 and gold at most 3, so keyong is 0 to 5 and the
            // list always totals six.
            int keyong = 6 - red - gold;

            for (int i = 0; i < keyong; i++)
            {
                jiang_List.Add(UnityEngine.Random.Range(2, 5));
            }

            for (int i = 0; i < 6; i++)
            {
                // Picks a random remaining code by value; Remove then drops the first equal entry,
                // so each pass consumes one code and Count falls from 6 to 1.
                int index = jiang_List[UnityEngine.Random.Range(0, jiang_List.Count)];
                Grids.GetChild(i).GetChild(1).GetComponent<Image>().overrideSprite = Singleton<ResManager>.Instance.LoadJiangPinSprites(index);
                jiang_List.Remove(index);

                Grids.GetChild(i).GetChild(0).gameObject.SetActive(index == 0);

                Grids.GetChild(i).GetChild(1).GetComponent<Image>().SetNativeSize();
            }
        }
        private void __BtnAIChou()
        {
            ToolsManager.Instance.PlayAudio(0);
            hD_JsonData.AiChou = !hD_JsonData.AiChou;
            Singleton<HD_DataManager>.Instance.SaveByJson();
            btnAiChou.transform.GetChild(1).gameObject.SetActive(hD_JsonData.AiChou);
            btnAiChou.transform.GetChild(2).gameObject.SetActive(!hD_JsonData.AiChou);
        }
        private void __BtnGuaKa()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Checked first so repeated presses during the animation never spend another count.
            if (isZhuaning)
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
                return;
            }
            if (hD_JsonData.GuaKaCount > 0)
            {
                ToolsManager.Instance.PlayAudio(2);
                maskAnimator.SetTrigger("gua");
                isZhuaning = true;
                hD_JsonData.GuaKaCount--;
                ToolsManager.Instance.DelayCall(1.8f, __Delay);
                Singleton<HD_DataManager>.Instance.SaveByJson();
            }
            else
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(0);
            }
        }
        /// <summary>
        /// Ends a scratch: rerolls the cells for the next card, releases the lock, then opens the
        /// reward panel.
        /// </summary>
        private void __Delay()
        {
            maskAnimator.ResetTrigger("gua");
            LoadJiangPin();
            isZhuaning = false;
            ActiveHD();
        }
        private void ActiveHD()
        {
            // result is 1 to 100. With no caiShenCount, 1 to 35 gives type 1 and the rest type 3;
            // otherwise 1 to 15 gives type 1, 16 to 60 type 3 and 61 to 100 type 2, so type 2,
            // which decrements caiShenCount, comes up only while a count remains.
            int result = UnityEngine.Random.Range(1, 101);

            if (hD_JsonData.caiShenCount <= 0)
            {
                if (result <= 35)
                {
                    UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(1);
                }
                else
                {
                    UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(3);
                }
                return;
            }
            if (result <= 15)
            {
                UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(1);
            }
            else if (result > 15 && result <= 60)
            {
                UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(3);
            }
            else
            {
                UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(2);
            }
        }
        private void __BtnBack()
        {
            ToolsManager.Instance.PlayAudio(0);
            if (isZhuaning)
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
                return;
            }
            UIManager.Instance.HidePanel<PanelGuaKa_HD>();
        }
        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelGuaKa_HD>();
        }
        #endregion
        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__Update);
            // Cancelling the pending call stops the AIChou loop, which otherwise reschedules
            // itself indefinitely.
            if (str!=null)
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
