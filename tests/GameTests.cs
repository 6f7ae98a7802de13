/*
 * Plays PanelZhuanPan_HD through btnZhuan and PanelGuaKa_HD through btnGua by clicks and timed
 * waits. Each check covers the counts spent, the saved data, the reward popup Panel_HD, auto mode
 * or the milestone rows. Both counts start at 50, as the 49s and 50 - i below show.
 */
using System.Linq;
using System.Text.RegularExpressions;
using nortebex;
using UnityEngine;
using Xunit;

public class GameTests
{
    private const string Bg = "Normal/PanelZhuanPan_HD/Panel/Scroll View/Viewport/Content/imgBg/Bg/";
    private const string Card = "Normal/PanelGuaKa_HD/Panel/Image/";

    [Fact]
    public void SpinUsesACountTurnsForTwoSecondsAndEndsAsItsKindSays()
    {
        TestGame.Start(data => { });
        TestGame.Click("btnZhuanPan");
        // One spin takes a count at once and saves it, so a freshly read manager also sees 49.
        TestGame.Click("btnZhuan");
        Assert.Equal("剩余次数：49", TestGame.Text(Bg + "img/txtReduiceCount"));
        Assert.Equal(49, new HD_DataManager().data.ZhuanPanCount);
        // While the wheel turns, a second btnZhuan and btnBack only show the busy tip; the panel
        // stays and no popup opens.
        TestGame.Click("btnZhuan");
        TestGame.Click("btnBack");
        Assert.Equal("正在进行中，请结束后再试", TestGame.Text("UIPool/Tip/txtTip"));
        Assert.NotNull(UIManager.Instance.GetPanel<PanelZhuanPan_HD>());
        Assert.Null(UIManager.Instance.GetPanel<Panel_HD>());

        // After 2 s the wheel has turned about 1080 degrees back, give or take 200. The kind
        // logged after 中奖种类 decides the end: kind 1 shows a tip and no popup, and any other kind
        // opens Panel_HD.
        TestGame.Wait(2);
        float angle = TestGame.Find(Bg + "btnZhuan").rotation.eulerAngles.z;
        int kind = int.Parse(Regex.Match(TestGame.Log.ToString(), "中奖种类(\\d)").Groups[1].Value);
        Assert.InRange(angle, -1080 - 200, -1080 + 200);
        Assert.Equal(kind != 1, UIManager.Instance.GetPanel<Panel_HD>() != null);
        if (kind == 1)
        {
            Assert.Contains("txtTip \"很遗憾，谢谢参与\"", GameHost.Describe());
        }
        TestGame.Click("btnWithdraw");
        Assert.NotNull(UIManager.Instance.GetPanel<PanelWithdraw_HD>());
    }

    [Fact]
    public void NoCountsLeftGiveTipZeroOnBothGames()
    {
        // With both counts at 0 and AiChou on, neither panel shows a tip while idle; only a click
        // on btnZhuan or btnGua shows the no-counts tip.
        TestGame.Start(data => { data.ZhuanPanCount = data.GuaKaCount = 0; data.AiChou = true; });
        UIManager.Instance.ShowPanel<PanelZhuanPan_HD>();
        TestGame.Wait(1);
        Assert.False(TestGame.Active("UIPool/Tip"));
        TestGame.Click("btnZhuan");
        Assert.Equal("今日次数已用完，明天再来吧", TestGame.Text("UIPool/Tip/txtTip"));
        UIManager.Instance.HidePanel<PanelZhuanPan_HD>();
        TestGame.Wait(2);
        UIManager.Instance.ShowPanel<PanelGuaKa_HD>();
        TestGame.Wait(1.5f);
        Assert.False(TestGame.Active("UIPool/Tip"));
        TestGame.Click("btnGua");
        Assert.Equal("今日次数已用完，明天再来吧", TestGame.Text("UIPool/Tip/txtTip"));
        Assert.Null(UIManager.Instance.GetPanel<Panel_HD>());
    }

    [Fact]
    public void AutoSpinTurnsWhileNoPopupIsOpenAndStopsOnClose()
    {
        TestGame.Start(data => { });
        TestGame.Click("btnZhuanPan");
        TestGame.Click("btnAiChou");
        Assert.True(new HD_DataManager().data.AiChou);
        Assert.True(TestGame.Active(Bg + "btnAiChou/imgOn"));
        TestGame.Wait(0.6f);
        Assert.Equal(49, TestGame.Data.ZhuanPanCount);
        TestGame.Wait(2.5f);
        // Whether a popup is open at 3.1 s depends on the prize. While one is open, and after the
        // panel is hidden, no further count is spent.
        int count = TestGame.Data.ZhuanPanCount;
        if (UIManager.Instance.GetPanel<Panel_HD>() != null)
        {
            TestGame.Wait(3);
            Assert.Equal(count, TestGame.Data.ZhuanPanCount);
            UIManager.Instance.HidePanel<Panel_HD>();
        }
        UIManager.Instance.HidePanel<PanelZhuanPan_HD>();
        TestGame.Wait(3);
        Assert.Equal(count, TestGame.Data.ZhuanPanCount);
    }

    [Fact]
    public void MilestonesBecomeClaimableAtTheirCountAndAreTakenByAd()
    {
        // 45 left means 50 - 45 = 5 spins used. That meets task1's goal of 5 but not task2's 15,
        // so only task1 shows its claim button and task2 shows imgWei.
        TestGame.Start(data => data.ZhuanPanCount = 45);
        TestGame.Click("btnZhuanPan");
        Assert.Equal("最高10000金币奖励 5/5", TestGame.Text(Bg + "taskGrids/task1/txtTask"));
        Assert.Equal("最高50000金币奖励 5/15", TestGame.Text(Bg + "taskGrids/task2/txtTask"));
        Assert.True(TestGame.Active(Bg + "taskGrids/task1/btnHD_1"));
        Assert.False(TestGame.Active(Bg + "taskGrids/task2/btnHD_2"));
        Assert.True(TestGame.Active(Bg + "taskGrids/task2/imgWei"));

        TestGame.Click("btnHD_1");
        TestGame.Click("btnADChai");
        Assert.True(new HD_DataManager().data.ZhuanPanHD[0]);
        Assert.False(TestGame.Active(Bg + "taskGrids/task1/btnHD_1"));
        Assert.True(TestGame.Active(Bg + "taskGrids/task1/imgYiLing"));
    }

    [Fact]
    public void ScratchUsesACountAndRedrawsTheCellsWithAPopupAfterTheScratch()
    {
        TestGame.Start(data => data.caiShenCount = 5);
        TestGame.Click("btnTask2");
        TestGame.Click("btnGua");
        // 0.1 s after the scratch starts the text reads 49; a second btnGua and btnBack meanwhile
        // spend nothing and close nothing.
        TestGame.Wait(0.1f);
        Assert.Equal("剩余次数:49", TestGame.Text(Card + "txtReduice"));
        TestGame.Click("btnGua");
        TestGame.Click("btnBack");
        Assert.Equal(49, TestGame.Data.GuaKaCount);
        Assert.NotNull(UIManager.Instance.GetPanel<PanelGuaKa_HD>());
        Assert.Null(UIManager.Instance.GetPanel<Panel_HD>());
        TestGame.Wait(1.8f);
        Assert.NotNull(UIManager.Instance.GetPanel<Panel_HD>());
        Assert.NotNull(TestGame.Find(Card + "Grids/cell0/imgJiang").GetComponent<UnityEngine.UI.Image>().overrideSprite);
        TestGame.Click("btnWithdraw");
        Assert.NotNull(UIManager.Instance.GetPanel<PanelWithdraw_HD>());

        // The Text is held before the panel is hidden, and it keeps 49 after GuaKaCount is set to
        // 5, so nothing refreshes it once hidden.
        UnityEngine.UI.Text reduice = TestGame.Find(Card + "txtReduice").GetComponent<UnityEngine.UI.Text>();
        UIManager.Instance.HidePanel<PanelGuaKa_HD>();
        TestGame.Data.GuaKaCount = 5;
        TestGame.Wait(0.1f);
        Assert.Equal("剩余次数:49", reduice.text);
    }

    [Fact]
    public void AutoScratchDrawsOneToThreeGoldCellsEachTime()
    {
        TestGame.Start(data => { });
        TestGame.Click("btnTask2");
        TestGame.Click("btnAiChou");
        // Each 3 s round spends one count, so after round i the count is 50 - i, 42 after the
        // eighth. Each round shows 1 to 3 of the 6 cells with imgGold, and the popup is hidden
        // before the next round.
        for (int i = 1; i <= 8; i++)
        {
            TestGame.Wait(3);
            Assert.NotNull(UIManager.Instance.GetPanel<Panel_HD>());
            Assert.Equal(50 - i, TestGame.Data.GuaKaCount);
            int gold = Enumerable.Range(0, 6).Count(cell => TestGame.Active(Card + "Grids/cell" + cell + "/imgGold"));
            Assert.InRange(gold, 1, 3);
            UIManager.Instance.HidePanel<Panel_HD>();
        }
    }
}
