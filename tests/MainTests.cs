/*
 * Drives PanelMain by clicks and checks the panels, texts and saved counts that result. It covers
 * the tabs and entry buttons, the tree shake btnYao, the caiShen packet, the sign-in and
 * free-claim rows, and the entries hidden at a high coin total. Content and Tasks are paths into
 * the main panel's scroll content.
 */
using nortebex;
using Xunit;

public class MainTests
{
    private const string Content = "Normal/PanelMain/Panel/Scroll View/Viewport/Content/imgBg/";
    private const string Tasks = Content + "imgDi/TaskGrids/";

    [Fact]
    public void NewPlayersPacketPaysFiveHundredByAdOnlyOnce()
    {
        // Start is called without a setup action here; btnADLing then pays 500 coins and opens
        // opend_HD, and after 1 s both the popup and the main panel read 500.
        TestGame.Start();
        TestGame.Click("btnADLing");
        Assert.Equal(500, TestGame.Data.moneyQuan);
        Assert.True(TestGame.Active("Normal/Panel_HD/Panel/opend_HD"));
        TestGame.Wait(1);
        Assert.Equal("我的余额500金币", TestGame.Text("Normal/Panel_HD/Panel/opend_HD/txtMyGold"));
        Assert.Equal("500", TestGame.Text(Content + "imgGold/txtGold"));

        // After a restart no Panel_HD is open, so the packet is offered once.
        TestGame.Restart();
        Assert.Null(UIManager.Instance.GetPanel<Panel_HD>());
    }

    [Fact]
    public void TabsMoveTheMarkerUnlessThePhonePanelIsBusy()
    {
        TestGame.Start(data => { });
        TestGame.Click("btnChengYu");
        Assert.True(TestGame.Active("Normal/PanelMain/Panel/PanelChengYu"));
        Assert.True(TestGame.Active("Normal/PanelMain/Panel/imgDi/btnChengYu/imgXuan"));
        Assert.False(TestGame.Active("Normal/PanelMain/Panel/imgDi/btnZhuanQian/imgXuan"));

        // With GetPhone_Panel.isZhuaning set, switching tabs is refused with the busy tip and
        // PanelChengYu stays; once it is cleared, btnZhuanQian switches and moves imgXuan.
        TestGame.Find("Normal/PanelMain/Panel/PanelGetPhone").GetComponent<GetPhone_Panel>().isZhuaning = true;
        TestGame.Click("btnZhuanQian");
        Assert.True(TestGame.Active("Normal/PanelMain/Panel/PanelChengYu"));
        Assert.Equal("正在进行中，请结束后再试", TestGame.Text("UIPool/Tip/txtTip"));

        TestGame.Find("Normal/PanelMain/Panel/PanelGetPhone").GetComponent<GetPhone_Panel>().isZhuaning = false;
        TestGame.Click("btnZhuanQian");
        Assert.False(TestGame.Active("Normal/PanelMain/Panel/PanelChengYu"));
        Assert.True(TestGame.Active("Normal/PanelMain/Panel/imgDi/btnZhuanQian/imgXuan"));
    }

    [Fact]
    public void EntriesOpenTheirPanels()
    {
        TestGame.Start(data => { });
        // PanelGuiZe is a child of PanelMain shown and hidden in place, while the other entries
        // open their panels through UIManager.
        TestGame.Click("btnGuiZe");
        Assert.True(TestGame.Active("Normal/PanelMain/PanelGuiZe"));
        TestGame.Click("btnCloseGui");
        Assert.False(TestGame.Active("Normal/PanelMain/PanelGuiZe"));

        TestGame.Click("btnGuanYu");
        Assert.NotNull(UIManager.Instance.GetPanel<PanelGuanYu_HD>());
        TestGame.Click("btnWithdraw");
        Assert.NotNull(UIManager.Instance.GetPanel<PanelWithdraw_HD>());
        TestGame.Click("btnZhuanPan");
        Assert.NotNull(UIManager.Instance.GetPanel<PanelZhuanPan_HD>());
        TestGame.Click("btnTask2");
        Assert.NotNull(UIManager.Instance.GetPanel<PanelGuaKa_HD>());
    }

    [Fact]
    public void TreeShakeOpensARewardAfterItAndRefusesAnotherMeanwhile()
    {
        TestGame.Start(data => data.caiShenCount = 5);
        // During the shake, shown by Tree-yao, other entries open no popup, and btnCaiHD is
        // refused with the busy tip without spending a caiShen count.
        TestGame.Click("btnYao");
        Assert.True(TestGame.Active(Content + "Tree-yao"));
        TestGame.Wait(1);
        TestGame.Click("btnXianJin");
        TestGame.Click("btnTask3");
        Assert.Null(UIManager.Instance.GetPanel<Panel_HD>());
        TestGame.Click("btnCaiHD");
        Assert.Equal("正在进行中，请结束后再试", TestGame.Text("UIPool/Tip/txtTip"));
        Assert.Equal(5, TestGame.Data.caiShenCount);

        // At 2 s the tree is idle again and one popup is open; hiding it brings no second one
        // within 2 s.
        TestGame.Wait(1);
        Assert.True(TestGame.Active(Content + "Tree-Idle"));
        Assert.NotNull(UIManager.Instance.GetPanel<Panel_HD>());
        UIManager.Instance.HidePanel<Panel_HD>();
        TestGame.Wait(2);
        Assert.Null(UIManager.Instance.GetPanel<Panel_HD>());
    }

    [Fact]
    public void WithNoCaishenLeftTheTreeNeverGivesTheCaishenCard()
    {
        TestGame.Start(data => data.caiShenCount = 0);
        // The prize is random, so 20 shakes are tried; with caiShenCount at 0, none may show
        // caiShen_HD.
        for (int i = 0; i < 20; i++)
        {
            TestGame.Click("btnYao");
            TestGame.Wait(2);
            Assert.False(TestGame.Active("Normal/Panel_HD/Panel/grids/caiShen_HD"));
            UIManager.Instance.HidePanel<Panel_HD>();
        }
    }

    [Fact]
    public void CaishenPacketLowersTheCountAndNoneLeftGivesTipZero()
    {
        TestGame.Start(data => data.caiShenCount = 1);
        // With 1 left, opening the packet shows 0 remaining, and the main counter reads 0 after
        // closing; the next click opens no popup and shows the no-counts tip.
        TestGame.Click("btnCaiHD");
        Assert.Equal("今日只剩0次", TestGame.Text("Normal/Panel_HD/Panel/grids/caiShen_HD/Image/txtReduiceCount"));
        TestGame.Click("btnBack");
        TestGame.Wait(0.5f);
        Assert.Equal("0", TestGame.Text(Content + "btns/btnCaiHD/txtCaiHDCount"));

        TestGame.Click("btnCaiHD");
        Assert.Null(UIManager.Instance.GetPanel<Panel_HD>());
        Assert.Equal("今日次数已用完，明天再来吧", TestGame.Text("UIPool/Tip/txtTip"));
    }

    [Fact]
    public void SignInAndFreeClaimRowsCountTheirClaims()
    {
        // The free row shows 3 - freeHD claims: 1 gives (2/3), and after btnTask5's claim freeHD
        // is 0 and the row reads (3/3).
        TestGame.Start(data => data.freeHD = 1);
        Assert.Equal("每日签到(0/1)", TestGame.Text(Tasks + "taskSign/txtTask"));
        // Each row is claimed through btnADChai, and a claimed row hides its button.
        TestGame.Click("btnTask6");
        TestGame.Click("btnADChai");
        TestGame.Click("btnBack");
        Assert.Equal("每日免费领(2/3)", TestGame.Text(Tasks + "taskFree/txtTask"));
        TestGame.Click("btnTask5");
        TestGame.Click("btnADChai");
        TestGame.Click("btnBack");
        TestGame.Wait(0.5f);
        Assert.Equal("每日签到(1/1)", TestGame.Text(Tasks + "taskSign/txtTask"));
        Assert.False(TestGame.Active(Tasks + "taskSign/btnTask6"));
        Assert.Equal("每日免费领(3/3)", TestGame.Text(Tasks + "taskFree/txtTask"));
        Assert.False(TestGame.Active(Tasks + "taskFree/btnTask5"));
        Assert.Equal(0, TestGame.Data.freeHD);
    }

    [Fact]
    public void AtTheCapTheEarningEntriesHide()
    {
        // At 990000 coins the earning entries and the btnChengYu tab are hidden, as is the sign
        // button, while the withdraw task button stays.
        TestGame.Start(data => data.moneyQuan = 990000);
        foreach (string path in new[] { "btnYao", "btns/btnZhuanPan", "btns/btnXianJin", "imgDi/TaskGrids/taskGuaKa/btnTask2", "imgDi/TaskGrids/taskFu/btnTask4" })
        {
            Assert.False(TestGame.Active(Content + path));
        }
        Assert.False(TestGame.Active("Normal/PanelMain/Panel/imgDi/btnChengYu"));
        Assert.True(TestGame.Active(Tasks + "taskWithdraw/btnTask1"));
        Assert.False(TestGame.Active(Tasks + "taskSign/btnTask6"));
    }
}
