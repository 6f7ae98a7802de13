/*
 * Main screen of this panel set: it shows moneyQuan and caiShenCount from the HD_DataManager data,
 * opens the reward, withdraw and info panels, and switches three bottom tabs. Within the BasePanel
 * lifecycle, _OnInit caches children by hierarchy path and registers __Update. _OnShow applies the
 * phone feature switch, and _AddEvent wires the buttons and fills btns from the task rows, whose
 * order fixes what each task button does. The isYaoing flag, set during the 1.8-second tree shake,
 * blocks most reward actions until ActiveHD picks a reward type at random. __UpdateUI refreshes
 * every 30 frames and hides earning controls once moneyQuan reaches 990000.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace nortebex
{
    public class PanelMain : BasePanel
    {
        private GameData gamedata;

    private Text txtGold;

    private Text txtCaiHDCount;

    private Button btnPhone;

    private Button btnZhuanPan;

    private Button btnXianJin;

    private Button btnYao;

    private Button btnGuanYu;

    private Button btnGuiZe;

    private Button btnZhuanQian;

    private Button btnGetPhone;

    private Button btnChengYu;

    private Button btnCloseGui;

    private Button btnWithdraw;

    private Button btnCaiHD;

    private GameObject PanelGuiZe;

    private GameObject PanelChengYu;

    private GameObject tree_idle;

    private GameObject tree_yao;

    private GameObject PanelGetPhone;

    private Transform imgDi;

    private Transform TaskGrids;

    /// <summary>
    /// Task-row buttons in TaskGrids child order; __BtnsClick and __UpdateUI address them by
    /// indices 0–6.
    /// </summary>
    private List<Button> btns = new List<Button>();

    private HD_JsonData hD_JsonData;

    /// <summary>
    /// True from the start of the tree shake until ActiveHD finishes; checked by most reward
    /// actions.
    /// </summary>
    private bool isYaoing;

    public PanelMain()
    {
      // Sets the asset path before Create, which loads from it.
      this.ABpath("Panel_HD/PanelMain");
    }

    protected override void _OnInit()
    {
      this.gamedata = Singleton<DataManager>.Instance.data;
      this.hD_JsonData = Singleton<HD_DataManager>.Instance.data;
      // Each Find uses a fixed hierarchy path; if the prefab layout changes, Find returns null and
      // the GetComponent call on it throws.
      this.txtGold = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/imgGold/txtGold").GetComponent<Text>();
      this.txtCaiHDCount = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/btns/btnCaiHD/txtCaiHDCount").GetComponent<Text>();
      this.btnCaiHD = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/btns/btnCaiHD").GetComponent<Button>();
      this.btnPhone = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/btns/btnPhone").GetComponent<Button>();
      this.btnZhuanPan = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/btns/btnZhuanPan").GetComponent<Button>();
      this.btnXianJin = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/btns/btnXianJin").GetComponent<Button>();
      this.btnYao = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/btnYao").GetComponent<Button>();
      this.btnWithdraw = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/imgGold/btnWithdraw").GetComponent<Button>();
      this.btnGuanYu = this.m_myTran.Find("Panel/imgTop/btnGuanYu").GetComponent<Button>();
      this.btnGuiZe = this.m_myTran.Find("Panel/imgTop/btnGuiZe").GetComponent<Button>();
      this.btnZhuanQian = this.m_myTran.Find("Panel/imgDi/btnZhuanQian").GetComponent<Button>();
      this.btnGetPhone = this.m_myTran.Find("Panel/imgDi/btnGetPhone").GetComponent<Button>();
      this.btnChengYu = this.m_myTran.Find("Panel/imgDi/btnChengYu").GetComponent<Button>();
      this.PanelGuiZe = this.m_myTran.Find("PanelGuiZe").gameObject;
      this.PanelChengYu = this.m_myTran.Find("Panel/PanelChengYu").gameObject;
      this.PanelGetPhone = this.m_myTran.Find("Panel/PanelGetPhone").gameObject;
      this.btnCloseGui = this.m_myTran.Find("PanelGuiZe/Image/btnCloseGui").GetComponent<Button>();
      this.tree_idle = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/Tree-Idle").gameObject;
      this.tree_yao = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/Tree-yao").gameObject;
      this.imgDi = this.m_myTran.Find("Panel/imgDi");
      this.TaskGrids = this.m_myTran.Find("Panel/Scroll View/Viewport/Content/imgBg/imgDi/TaskGrids");
      // Paired with UnregisterUpdate in _RemoveAtAll; without that call MainManager keeps invoking
      // __Update after the panel is gone.
      MainManager.Instance.RegisterUpdate(this.__Update);

        // New players get Panel_HD opened at once with type 0.
        if (hD_JsonData.isNewPlayerHD)
        {
            UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(0, 1f, -1);
        }
        // Shows the idle tree and hides the shaking one.
        tree_idle.SetActive(true);
        tree_yao.SetActive(false);
        // Emptied before _AddEvent refills it, so a repeated init does not leave old buttons at
        // the front and shift the indices __BtnsClick relies on.
        btns.Clear();

    }

    protected override void _AddEvent()
    {
      base._AddEvent();
      this.btnGuanYu.onClick.AddListener(this.__BtnGuanYuClick);
      this.btnGuiZe.onClick.AddListener(this.__BtnGuiZeClick);
      this.btnCloseGui.onClick.AddListener(this.__BtnCloseGuiClick);
      this.btnWithdraw.onClick.AddListener(this.__BtnWithdrawClick);
      this.btnGetPhone.onClick.AddListener(this.__BtnGetPhoneClick);
      // Both phone buttons share one handler, as do btnYao and btnXianJin below.
      this.btnPhone.onClick.AddListener(this.__BtnGetPhoneClick);
      this.btnYao.onClick.AddListener(this.__BtnYaoHD);
      this.btnZhuanPan.onClick.AddListener(this.__BtnZhuanPanClick);
      this.btnXianJin.onClick.AddListener(this.__BtnYaoHD);
      this.btnChengYu.onClick.AddListener(this.__BtnChengYuClick);
      this.btnZhuanQian.onClick.AddListener(this.__BtnZhuanQianClick);
      // The child at index 3 of each task row is its button; btns keeps row order, so btns[i]
      // belongs to row i.
      for (int i = 0; i < this.TaskGrids.childCount; i++)
      {
        // button is declared inside the loop, so each lambda captures its own instance rather than
        // the last one.
        Button button = this.TaskGrids.GetChild(i).GetChild(3).GetComponent<Button>();
                btns.Add(button);
                button.onClick.AddListener(() => {
          this.__BtnsClick(button);
        });
      }
            btnCaiHD.onClick.AddListener(__BtnCaiHDClick);
            // Fills the texts immediately instead of waiting up to 30 frames for __Update.
            this.__UpdateUI();
    }

        protected override void _OnShow()
        {
            base._OnShow();
            // Row 0 of TaskGrids is the phone task, shown or hidden together with both phone
            // buttons.
            if (Singleton<Const>.Instance.isOpenGetPhone)
            {
                Debug.Log("打开手机功能");
                btnPhone.gameObject.SetActive(true);
                TaskGrids.GetChild(0).gameObject.SetActive(true);
                btnGetPhone.gameObject.SetActive(true);
            }
            else
            {
                btnPhone.gameObject.SetActive(false);
                TaskGrids.GetChild(0).gameObject.SetActive(false);
                btnGetPhone.gameObject.SetActive(false);
                Debug.Log("关闭手机功能");
            }
        }

        /// <summary>
        /// 点击财神红包按钮
        /// </summary>
        private void __BtnCaiHDClick()
        {
            ToolsManager.Instance.PlayAudio(0);
            // The count check comes before the shake check, so with no count tip 0 is shown even
            // mid-shake.
            if(hD_JsonData.caiShenCount<=0)
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(0);
                return;
            }
            if(isYaoing)
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
                return;
            }
            UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(2,1,-1);
        }

    private void __BtnOnlineHD()
    {
    }

    private void __BtnsClick(Button btn)
    {
      // Finds the clicked button's index in btns and dispatches on it; indices above 6 do nothing.
      for (int i = 0; i < this.btns.Count; i++)
      {
        if (this.btns[i] == btn)
        {
          // Rows 0 and 1 reuse the phone and withdraw handlers, which play the click sound
          // themselves.
          if (i == 0)
          {
            this.__BtnGetPhoneClick();
          }
          else if (i == 1)
          {
            this.__BtnWithdrawClick();
          }
          else if (i == 2)
          {
                        ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelGuaKa_HD>(panelLevel.Normal);
          }
          else if (i == 3)
          {
                        ToolsManager.Instance.PlayAudio(0);
            if (this.isYaoing)
            {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
                return;
            }
            // Row 3 picks a reward at once, without the tree animation that __BtnYaoHD plays.
            this.ActiveHD();
          }
          else if (i == 4)
          {
                        ToolsManager.Instance.PlayAudio(0);
            this.GetFuHd();
          }
          else if (i == 5)
          {
                        ToolsManager.Instance.PlayAudio(0);
            this.__FreeLing();
          }
          else if (i == 6)
          {
            ToolsManager.Instance.PlayAudio(0);
            this.__Sign();
          }
        }
      }
    }



        /// <summary>
        /// 签到
        /// </summary>
    private void __Sign()
    {
      if (isYaoing)
      {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
        return;
      }
      // Here and in __FreeLing, Panel_HD opens with type 3, and ChooseCallBackHD then gets 1 here
      // or 2 in __FreeLing.
      UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(3, 1, -1);
      UIManager.Instance.GetPanel<Panel_HD>().ChooseCallBackHD(1, 0);
    }

    private void __FreeLing()
    {
      if (this.isYaoing)
      {
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
        return;
      }
      UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(3, 1, -1);
      UIManager.Instance.GetPanel<Panel_HD>().ChooseCallBackHD(2, 0);
    }

    public void __Update()
    {
      // Throttles the refresh to every 30th frame, about twice a second at 60 fps.
      if (Time.frameCount % 30 == 0)
      {
        this.__UpdateUI();
      }
    }

    private void __UpdateUI()
    {
      this.txtGold.text = "" + this.hD_JsonData.moneyQuan;
      this.txtCaiHDCount.text = "" + this.hD_JsonData.caiShenCount;
            // At 990000 or more all earning entry points are hidden; task buttons 0 and 1 stay, so
            // the phone and withdraw rows remain reachable.
            if (this.hD_JsonData.moneyQuan >= 990000)
            {
                this.btnGetPhone.gameObject.SetActive(false);
                this.btnPhone.gameObject.SetActive(false);
                this.btnChengYu.gameObject.SetActive(false);
                this.btnYao.gameObject.SetActive(false);
                this.btnZhuanPan.gameObject.SetActive(false);
                this.btnXianJin.gameObject.SetActive(false);
                for (int i = 0; i < this.btns.Count; i++)
                {
                    if (i >= 2)
                    {
                        this.btns[i].gameObject.SetActive(false);
                    }
                }
            }
            
      // __CanSign chooses between the 0/1 and 1/1 labels; the sign button shows only when signing
      // is open and money is below the 990000 cap. Child 6 and btns[6] need at least seven task
      // rows.
      if (this.__CanSign())
      {
                this.TaskGrids.GetChild(6).GetChild(1).GetComponent<Text>().text = "每日签到(0/1)";
        this.btns[6].gameObject.SetActive(this.hD_JsonData.moneyQuan < 990000);
      }
      else
      {
                this.TaskGrids.GetChild(6).GetChild(1).GetComponent<Text>().text = "每日签到(1/1)";
        this.btns[6].gameObject.SetActive(false);
      }
            // Shows the claims used so far: freeHD = 2 gives 3 - 2 = 1, so the label reads (1/3).
            TaskGrids.GetChild(5).GetChild(1).GetComponent<Text>().text = "每日免费领(" + (3 - this.hD_JsonData.freeHD) + "/3)";
      // With no claims left the button is hidden regardless of money.
      if (this.hD_JsonData.freeHD <= 0)
      {
        this.btns[5].gameObject.SetActive(false);
      }
      else
      {
        this.btns[5].gameObject.SetActive(this.hD_JsonData.moneyQuan < 990000);
      }
    }

    private void __UpdateRedTip()
    {
    }

    /// <summary>
    /// 点击赚钱按钮
    /// </summary>
    private void __BtnZhuanQianClick()
    {
            ToolsManager.Instance.PlayAudio(0);
      // While GetPhone_Panel reports isZhuaning, switching tabs is refused with tip 7.
      if (!this.PanelGetPhone.GetComponent<GetPhone_Panel>().isZhuaning)
      {
                this.PanelGetPhone.SetActive(false);
                this.PanelChengYu.SetActive(false);
                // Tab 0 is the state with neither sub-panel open.
                this.DiBtnCtrl(0);
        return;
      }
                PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
    }

    private void __BtnWithdrawClick()
    {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelWithdraw_HD>(panelLevel.Normal);
    }

    private void __BtnGuanYuClick()
    {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelGuanYu_HD>(panelLevel.Normal);
    }

    private void __BtnGuiZeClick()
    {
            ToolsManager.Instance.PlayAudio(0);
            PanelGuiZe.SetActive(true);
    }

    private void __BtnCloseGuiClick()
    {
            ToolsManager.Instance.PlayAudio(0);
            PanelGuiZe.SetActive(false);
    }

    /// <summary>
    /// 点击预热手机按钮
    /// </summary>
    private void __BtnGetPhoneClick()
    {
            ToolsManager.Instance.PlayAudio(0);
            PanelGetPhone.SetActive(true);
      this.PanelChengYu.SetActive(false);
      this.DiBtnCtrl(1);
    }
    /// <summary>
    /// 点击寻宝按钮
    /// </summary>
    private void __BtnXunBaoClick()
    {
            ToolsManager.Instance.PlayAudio(0);
    }

    /// <summary>
    /// 点击成语按钮
    /// </summary>
    private void __BtnChengYuClick()
    {
            ToolsManager.Instance.PlayAudio(0);
            if (!this.PanelGetPhone.GetComponent<GetPhone_Panel>().isZhuaning)
      {
                this.PanelChengYu.SetActive(true);
                this.PanelGetPhone.SetActive(false);
                this.DiBtnCtrl(2);
        return;
      }
            PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
    }

    /// <summary>
    /// 专区按钮控制
    /// </summary>
    /// <param name="index"></param>
    public void DiBtnCtrl(int index)
    {
            // Only the first three children of imgDi are tabs, and child 0 of each is its
            // highlight. For index 1, tab 1 lights up and tabs 0 and 2 go dark; an index outside
            // 0–2 clears all three.
            for (int i = 0; i < 3; i++)
      {
                this.imgDi.GetChild(i).GetChild(0).gameObject.SetActive(i == index);
      }
    }

    private void __CloseSelf()
    {
      UIManager.Instance.HidePanel<PanelMain>();
    }

    private void __BtnYaoHD()
    {
            ToolsManager.Instance.PlayAudio(0);
        // The guard stops a second press from starting another shake or scheduling ActiveHD twice.
        if (!isYaoing)
        {
                ToolsManager.Instance.PlayAudio(3);
            isYaoing = true;
            tree_idle.SetActive(false);
            tree_yao.SetActive(true);
            // After 1.8 seconds ActiveHD restores the idle tree and clears isYaoing; until then
            // the guarded actions show tip 7.
            ToolsManager.Instance.DelayCall(1.8f, ActiveHD);
      }
      
    }

    private bool __CanSign()
    {
      // Negates HD_DataManager.JudgeTime on lastSignDate; true gives the (0/1) label and the
      // visible sign button.
      return !Singleton<HD_DataManager>.Instance.JudgeTime(this.hD_JsonData.lastSignDate);
    }

    private void GetFuHd()
    {
            ToolsManager.Instance.PlayAudio(0);
            // Unlike the other guarded actions, a click during the shake does nothing and shows no
            // tip.
            if (!this.isYaoing)
      {
        UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(3, 1, -1);
      }
    }

    private void ActiveHD()
    {
      this.tree_idle.SetActive(true);
      this.tree_yao.SetActive(false);
      // The int overload excludes the upper bound, so result runs from 1 to 100.
      int result = UnityEngine.Random.Range(1, 101);
      // With no caiShenCount, 1–35 gives type 1 (35%) and the rest type 3 (65%). Otherwise 1–15
      // gives type 1 (15%), 16–60 type 3 (45%) and 61–100 type 2 (40%); for example, result 42
      // with a count of 2 opens type 3.
      if (this.hD_JsonData.caiShenCount <= 0)
      {
        if (result <= 35)
        {
                    UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(1, 1, -1);
        }
        else
        {
                    UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(3, 1, -1);
        }
      }
      else if (result <= 15)
      {
        UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(1, 1, -1);
      }
      else if (result > 15 && result <= 60)
      {
        UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(3, 1, -1);
      }
      else
      {
        UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal).ChooseHDType(2, 1, -1);
      }
      // Cleared last, so the shake guard stays on until the reward panel has been opened.
      this.isYaoing = false;
    }

    private void __BtnZhuanPanClick()
    {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelZhuanPan_HD>(panelLevel.Normal);
    }

    private void __BtnSet()
    {
            ToolsManager.Instance.PlayAudio(0);
    }

    private void __BtnProtocol()
    {
            ToolsManager.Instance.PlayAudio(0);
            welvabex.LyGames.openUserAgreement();
    }

    private void __BtnPrivacy()
    {
      ToolsManager.Instance.PlayAudio(0);
            welvabex.LyGames.openPrivacyPolicy();
    }

    private void __BtnFeedBack()
    {
            ToolsManager.Instance.PlayAudio(0);
    }

    /// <summary>
    /// 移除
    /// </summary>
    protected override void _RemoveAtAll()
    {
      // Undoes the registration made in _OnInit.
      MainManager.Instance.UnregisterUpdate(this.__Update);
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void _OnDestroy()
    {
      base._OnDestroy();
    }
  }
   
}
