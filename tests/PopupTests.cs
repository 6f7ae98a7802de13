/*
 * Opens Panel_HD with ChooseHDType or through clicks, then checks what each card pays, what ad
 * outcomes pay, and milestone claims. It also checks when the native and express ads open and how
 * the tip returns to UIPool.
 */
using System.Text.RegularExpressions;
using nortebex;
using welvabex;
using Xunit;

public class PopupTests
{
    private const string Grids = "Normal/Panel_HD/Panel/grids/";

    [Fact]
    public void CashCardCreditsHalfAtOnceAndDoubleByAd()
    {
        TestGame.Start(data => data.moneyQuan = 100);
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(1);
        // The cash card pays its roll, 75 to 99, at once; with 80 that gives 180 coins, and the
        // double button offers 160.
        int half = int.Parse(TestGame.Text(Grids + "xianJin_HD/txtGoldCount_xj"));
        Assert.InRange(half, 75, 99);
        Assert.Equal(100 + half, TestGame.Data.moneyQuan);
        Assert.Equal("我的余额" + (100 + half) + "金币", TestGame.Text(Grids + "xianJin_HD/txtMyGold_xj"));
        Assert.Equal("再领" + half * 2 + "金币", TestGame.Text(Grids + "xianJin_HD/btnADDouble/txtDouble_xj"));

        // Doubling pays twice the roll more, 100 + 3 × 80 = 340 with 80, and opend_HD shows the
        // doubled amount.
        TestGame.Click("btnADDouble");
        Assert.Equal(100 + half * 3, TestGame.Data.moneyQuan);
        Assert.Equal((half * 2).ToString(), TestGame.Text("Normal/Panel_HD/Panel/opend_HD/txtGoldCount"));
        Assert.Equal(TestGame.Data.moneyQuan, new HD_DataManager().data.moneyQuan);
    }

    [Fact]
    public void FuCardShowsTheCapOfTheRoll()
    {
        TestGame.Start(data => data.isWithdraw3 = true);
        // With isWithdraw3 set the cap reads 2200, and ChooseHDType(3, 1, 1) makes it 200.
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(3);
        Assert.Equal("2200", TestGame.Text(Grids + "fuQi_HD/txtShangXian_Fu"));
        UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(3, 1, 1);
        Assert.Equal("200", TestGame.Text(Grids + "fuQi_HD/txtShangXian_Fu"));
    }

    [Fact]
    public void AdNotReadyOrClosedBeforeItsRewardCreditsNothing()
    {
        TestGame.Start(data => data.caiShenCount = 5);
        // An ad that is not ready pays nothing, logs the no-ad toast and leaves caiShen_HD open.
        LyAds.SetAdReady(false);
        TestGame.Click("btnCaiHD");
        TestGame.Click("btnADKai");
        Assert.Equal(0, TestGame.Data.moneyQuan);
        Assert.Contains("Toast: 暂无视频广告，请稍后再试", TestGame.Log.ToString());
        Assert.True(TestGame.Active(Grids + "caiShen_HD"));

        // When ready but closed without its reward, the ad is reported shown and then closed with
        // false, and it still pays nothing.
        LyAds.SetAdReady(true, false);
        TestGame.Click("btnADKai");
        Assert.Equal(0, TestGame.Data.moneyQuan);
        Assert.True(TestGame.Active(Grids + "caiShen_HD"));
    }

    [Fact]
    public void PhoneMilestoneClaimMarksItTaken()
    {
        TestGame.Start(data => { });
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(3);
        UIManager.Instance.GetPanel<Panel_HD>().ChooseCallBackHD(4, 2);
        TestGame.Click("btnADChai");
        Assert.True(new HD_DataManager().data.GetPhoneHD[2]);
        Assert.True(TestGame.Data.moneyQuan > 0);
    }

    [Fact]
    public void EverySecondUnclaimedCloseOpensTheNativeAd()
    {
        TestGame.Start(data => data.caiShenCount = 5);
        // Four closes without a claim and one after a claim bring a single native ad; one more
        // unclaimed close brings the second.
        foreach (int type in new[] { 3, 2, 1, 3 })
        {
            UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(type);
            TestGame.Click("btnBack");
        }
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(3);
        TestGame.Click("btnADChai");
        TestGame.Click("btnBack");
        Assert.Single(Regex.Matches(TestGame.Log.ToString(), "LyAds.openAd native"));
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(2);
        TestGame.Click("btnBack");
        Assert.Equal(2, Regex.Matches(TestGame.Log.ToString(), "LyAds.openAd native").Count);
    }

    [Fact]
    public void ExpressAdOpensSizedAndIsReloadedOnClose()
    {
        TestGame.Start(data => { });
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(3);
        // The express ad opens at 833 by 266, left 83, top 547. Closing it closes and reloads it
        // at the same size, the last thing logged.
        Assert.Contains("LyAds.openExpressAd express 833 266 83 547", TestGame.Log.ToString());
        TestGame.Click("btnBack");
        Assert.Contains("LyAds.closeAd express", TestGame.Log.ToString());
        Assert.EndsWith("LyAds.loadExpressAd express 833 266", TestGame.Log.ToString().Trim());

        // At a screen height of 1998 the top moves to 553.
        UnityEngine.Screen.height = 1998;
        UIManager.Instance.ShowPanel<Panel_HD>().ChooseHDType(3);
        Assert.Contains("LyAds.openExpressAd express 833 266 83 553", TestGame.Log.ToString());
    }

    [Fact]
    public void TipGoesBackToThePoolByItselfAndIsReused()
    {
        TestGame.Start(data => data.caiShenCount = 0);
        TestGame.Click("btnCaiHD");
        Assert.True(TestGame.Active("UIPool/Tip"));
        // The tip goes inactive by itself within 2 s, and the next tip reuses it, leaving UIPool
        // with one child.
        TestGame.Wait(2);
        Assert.False(TestGame.Active("UIPool/Tip"));
        TestGame.Click("btnCaiHD");
        Assert.True(TestGame.Active("UIPool/Tip"));
        Assert.Equal(1, TestGame.Find("UIPool").childCount);
    }
}
