/*
 * Opens the HD panels by GameHost commands or clicks. It checks sign-in, tasks, withdrawal, about,
 * settings and PanelText against the screen, the log and the saved data read through a new
 * HD_DataManager. LyAds.SetAdReady keeps its state in static fields, so it holds until it is set
 * again.
 */
using System;
using nortebex;
using UnityEngine;
using welvabex;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Yesterday's local date as yyyy-MM-dd, used as the last sign-in so that today's sign is still
    /// open.
    /// </summary>
    private static string Yesterday => DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");

    [Fact]
    public void SignInByAdMarksTheNextDayOncePerDay()
    {
        TestGame.Start(data => { data.signCount = 2; data.lastSignDate = Yesterday; });
        GameHost.Command("open PanelSign_HD");
        Assert.True(TestGame.Active("Normal/PanelSign_HD/Panel/grids/day2/imgYiQian"));
        Assert.False(TestGame.Active("Normal/PanelSign_HD/Panel/grids/day3/imgYiQian"));
        // One ad-backed sign raises signCount from 2 to 3, stamps today, and sets taskSld[5],
        // taskType[5] and withdrawReq to 1. It also marks day3, hides btnSign, opens the reward
        // popup and logs the qd_second event.
        TestGame.Click("btnSign");
        HD_JsonData saved = new HD_DataManager().data;
        Assert.Equal(3, saved.signCount);
        Assert.True(Singleton<HD_DataManager>.Instance.JudgeTime(saved.lastSignDate));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { saved.taskSld[5], saved.taskType[5], saved.withdrawReq });
        Assert.True(TestGame.Active("Normal/PanelSign_HD/Panel/grids/day3/imgYiQian"));
        Assert.False(TestGame.Active("Normal/PanelSign_HD/Panel/btnSign"));
        Assert.True(TestGame.Active("Normal/Panel_HD/Panel/opend_HD"));
        Assert.Contains("LyAnalytics.eventNum qd_second", TestGame.Log.ToString());

        TestGame.Click("btnClose");
        GameHost.Command("open PanelSign_HD");
        Assert.False(TestGame.Active("Normal/PanelSign_HD/Panel/btnSign"));
    }

    [Fact]
    public void AfterSevenSignsTheNextDayStartsANewWeek()
    {
        // After seven signs with the last one yesterday, opening the panel resets signCount to 0
        // and saves it, and day1 is unmarked.
        TestGame.Start(data => { data.signCount = 7; data.lastSignDate = Yesterday; });
        GameHost.Command("open PanelSign_HD");
        Assert.False(TestGame.Active("Normal/PanelSign_HD/Panel/grids/day1/imgYiQian"));
        Assert.Equal(0, new HD_DataManager().data.signCount);
        // With no ad ready the sign is not taken; once an ad is ready, it counts as sign 1.
        LyAds.SetAdReady(false);
        TestGame.Click("btnSign");
        Assert.Equal(0, TestGame.Data.signCount);
        LyAds.SetAdReady(true);
        TestGame.Click("btnSign");
        Assert.Equal(1, TestGame.Data.signCount);
    }

    [Fact]
    public void TasksShowProgressSortClaimableFirstAndClaimByAd()
    {
        // As the checks below show, taskType 1 is claimable and 2 claimed. task1 is claimable,
        // task3 is claimed, and task4 has reached 5 but is not yet claimable.
        TestGame.Start(data =>
        {
            data.taskSld[0] = 2;
            data.taskSld[1] = 5;
            data.taskType[1] = 1;
            data.taskType[3] = 2;
            data.taskSld[4] = 5;
        });
        GameHost.Command("open PanelTask_HD");
        const string content = "Normal/PanelTask_HD/Bg/ScrollView/Viewport/Content";
        Transform rows = TestGame.Find(content);
        // task0's goal is 5, so 2 gives 2 / 5 = 40% and a fill of 0.4.
        Assert.Equal("累计在线5分钟", TestGame.Text(content + "/task0/txtInfo"));
        Assert.Equal("40%", TestGame.Text(content + "/task0/imgPro/txtPro"));
        Assert.Equal(0.4f, TestGame.Find(content + "/task0/imgPro/imgFill").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        // Claimable task1 sorts first and claimed task3 last of the 13 rows, and with a claimable
        // row imgFinger is shown.
        Assert.Equal("task1", rows.GetChild(0).gameObject.name);
        Assert.Equal("task3", rows.GetChild(12).gameObject.name);
        Assert.True(TestGame.Active("Normal/PanelTask_HD/Bg/imgFinger"));

        // Claiming task1 saves taskType 2. Within 1 s task1 shows imgYiLing and moves to index 11
        // ahead of task3, while task4, now at type 1, leads.
        TestGame.Click("btnLing1");
        Assert.Equal(2, new HD_DataManager().data.taskType[1]);
        TestGame.Wait(1);
        Assert.True(TestGame.Active(content + "/task1/imgYiLing"));
        Assert.Equal("task4", rows.GetChild(0).gameObject.name);
        Assert.Equal("task1", rows.GetChild(11).gameObject.name);
        Assert.True(TestGame.Active("Normal/Panel_HD/Panel/opend_HD"));
        Assert.Equal(1, TestGame.Data.taskType[4]);

        TestGame.Click("btnBack");
        TestGame.Click("btnClose");
        Assert.Null(UIManager.Instance.GetPanel<PanelTask_HD>());
    }

    [Fact]
    public void ClosingTasksChecksTheSchedule()
    {
        // Progress set after opening is checked on close: taskSld[6] at 5 leaves taskType[6] at 1.
        TestGame.Start(data => { });
        GameHost.Command("open PanelTask_HD");
        TestGame.Data.taskSld[6] = 5;
        TestGame.Click("btnClose");
        Assert.Equal(1, TestGame.Data.taskType[6]);
    }

    [Fact]
    public void WithdrawTiersNeedTheirCoinsAndTheFirstPaysOnce()
    {
        // 2999 is one short of the first tier's 3000, so withdrawing only logs the not-reached
        // toast.
        TestGame.Start(data => data.moneyQuan = 2999);
        TestGame.Click("btnWithdraw");
        const string panel = "Normal/PanelWithdraw_HD/Panel/";
        Assert.Equal("3000", TestGame.Text(panel + "imgDi/txtYaoQiu"));
        TestGame.Click("btnWithdraw");
        Assert.Contains("Toast: 未达到提现标准", TestGame.Log.ToString());
        TestGame.Click("btnClose");

        // With 3500, btnTX5 shows its 5000000 requirement and btnTX0 goes back to the 3000 tier.
        // Paying it leaves 3500 - 3000 = 500, saves isWithdraw3 and disables the button.
        TestGame.Data.moneyQuan = 3500;
        TestGame.Click("btnWithdraw");
        TestGame.Click("btnTX5");
        Assert.Equal("5000000", TestGame.Text(panel + "imgDi/txtYaoQiu"));
        TestGame.Click("btnTX0");
        TestGame.Click("btnWithdraw");
        Assert.Contains("Toast: 提现成功", TestGame.Log.ToString());
        HD_JsonData saved = new HD_DataManager().data;
        Assert.True(saved.isWithdraw3);
        Assert.Equal(500, saved.moneyQuan);
        Assert.Equal("已提现", TestGame.Text(panel + "imgDi/btnWithdraw/txtInfo"));
        Assert.False(GameHost.FindButton("btnWithdraw").interactable);

        // After that payout, the first tier shows 1000000 when the panel reopens.
        TestGame.Click("btnClose");
        TestGame.Click("btnWithdraw");
        Assert.Equal("1000000", TestGame.Text(panel + "imgDi/txtYaoQiu"));
    }

    [Fact]
    public void AboutOpensTheAgreementAndThePrivacyPolicy()
    {
        TestGame.Start(data => { });
        TestGame.Click("btnGuanYu");
        TestGame.Click("btnXieYi");
        TestGame.Click("btnYinSi");
        Assert.Contains("LyGames.openUserAgreement", TestGame.Log.ToString());
        Assert.Contains("LyGames.openPrivacyPolicy", TestGame.Log.ToString());
    }

    [Fact]
    public void SettingsSwitchAndSaveTheSoundsAndPauseWhileOpen()
    {
        TestGame.Start(data => { });
        // The preference is set before the restart, so the music starts unmuted and playing.
        PlayerPrefs.SetString("BGSoundSwitch", "true");
        TestGame.Restart();
        AudioSource music = TestGame.Find("ToolsManager").GetComponent<AudioSource>();
        Assert.False(music.mute);
        Assert.True(music.isPlaying);

        // Opening settings sets timeScale to 0 and opens the banner ad; music shows on and effects
        // off.
        GameHost.Command("open PanelSetting");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("LyAds.openAd banner", TestGame.Log.ToString());
        Assert.True(TestGame.Active("Normal/PanelSetting/bg/btnYinYueBg/imgOn"));
        Assert.True(TestGame.Active("Normal/PanelSetting/bg/btnYinXiaoBg/imgOff"));

        // Each button flips its switch, saves it as the string false or true and swaps imgOn and
        // imgOff; closing restores timeScale 1 and closes all banners.
        TestGame.Click("btnYinYue");
        TestGame.Click("btnYinXiao");
        Assert.Equal("false", PlayerPrefs.GetString("BGSoundSwitch"));
        Assert.Equal("true", PlayerPrefs.GetString("FMouseSwitch"));
        Assert.True(music.mute);
        Assert.True(TestGame.Active("Normal/PanelSetting/bg/btnYinYueBg/imgOff"));
        Assert.True(TestGame.Active("Normal/PanelSetting/bg/btnYinXiaoBg/imgOn"));

        TestGame.Click("btnClose");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("LyAds.closeAllBannerAd", TestGame.Log.ToString());
    }

    [Fact]
    public void PanelTextOpensAndCloses()
    {
        TestGame.Start(data => { });
        GameHost.Command("open PanelText");
        Assert.True(TestGame.Active("Normal/PanelText"));
        UIManager.Instance.HidePanel<PanelText>();
        Assert.Null(TestGame.Find("Normal/PanelText"));
        Assert.Null(UIManager.Instance.GetPanel<PanelText>());
    }
}
