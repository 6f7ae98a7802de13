/*
 * Xunit tests that start a fresh game through TestGame and GameHost, then check the scene tree,
 * the stored save data, PlayerPrefs and the captured console log. Each test begins with
 * TestGame.New or TestGame.Start. Start can first write a seeded save, and TestGame.Wait advances
 * the engine loop to move game time forward. __Serve answers one switch request from a free
 * loopback port by pointing WEBREQUEST_HOST at it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using nortebex;
using UnityEngine;
using welvabex;
using Xunit;

public class StartTests
{
    [Fact]
    public void HostOpensPanelMainWithTheNewPlayersPacket()
    {
        TestGame.Start();
        Assert.Null(TestGame.Find("Canvas"));
        Assert.True(TestGame.Active("Normal/PanelMain"));
        Assert.True(TestGame.Active("Normal/Panel_HD/Panel/grids/newPlayer_HD"));
        string ui = GameHost.Describe();
        Assert.Contains("txtGold \"0\"", ui);
        Assert.Contains("txtCaiHDCount \"50\"", ui);
        Assert.Contains("LyAds.loadExpressAd express 833 133", TestGame.Log.ToString());
    }

    [Theory]
    [InlineData("1", true)]
    [InlineData("0", false)]
    [InlineData("2", false)]
    [InlineData(null, false)]
    public void RemoteSwitchShowsThePhoneEntriesOnlyOnOne(string answer, bool shown)
    {
        TestGame.New();
        // A null answer starts no server, so the request goes to the closed port set by
        // TestGame.New. A listener is disposed as soon as GameHost.Start returns.
        using (HttpListener server = answer == null ? null : __Serve("{\"code\":\"0\",\"data\":\"" + answer + "\"}"))
        {
            GameHost.Start();
        }
        Assert.Equal(shown, Singleton<Const>.Instance.isOpenGetPhone);
        string main = "Normal/PanelMain/Panel/";
        Assert.Equal(shown, TestGame.Active(main + "imgDi/btnGetPhone"));
        Assert.Equal(shown, TestGame.Active(main + "Scroll View/Viewport/Content/imgBg/btns/btnPhone"));
        Assert.Equal(shown, TestGame.Active(main + "Scroll View/Viewport/Content/imgBg/imgDi/TaskGrids/taskPhone"));
    }

    [Fact]
    public void AgreementGateHoldsTheGameUntilStartGame()
    {
        TestGame.New();
        // Unlike the default from TestGame.New, the second flag is false here. The game then shows
        // LoadPanel and no Normal root until btnAgree is clicked.
        LyGames.SetUserAgreement(true, false);
        GameHost.Start();
        Assert.True(TestGame.Active("Canvas/LoadPanel"));
        Assert.Null(TestGame.Find("Normal"));

        TestGame.Click("btnAgree");
        TestGame.Wait(0.1f);
        Assert.Null(TestGame.Find("Canvas"));
        Assert.True(TestGame.Active("Normal/PanelMain"));
    }

    [Fact]
    public void NewDayResetsTheDailyCounters()
    {
        TestGame.Start(data =>
        {
            // A past date differs from GetToday, so the start counts as a new day.
            data.dayLoadDate = "2000-01-01";
            data.moneyQuan = 700;
            data.taskSld[2] = 4;
            data.taskType[2] = 1;
            data.GetPhoneHD[1] = true;
            data.tedayGetProp[0] = 3;
        });
        // The checks read a new HD_DataManager's data rather than the running singleton's.
        HD_JsonData saved = new HD_DataManager().data;
        Assert.Equal(Singleton<HD_DataManager>.Instance.GetToday(), saved.dayLoadDate);
        // Every counter returns to a fixed value, but moneyQuan keeps the seeded 700.
        Assert.Equal(new[] { 3, 50, 30, 50, 50, 50, 700 }, new[] { saved.freeHD, saved.caiShenCount, saved.GetPhoneCount,
            saved.ZhuanPanCount, saved.ChengYuCount, saved.GuaKaCount, saved.moneyQuan });
        Assert.Equal(0, saved.taskSld[2] + saved.taskType[2] + saved.tedayGetProp[0]);
        Assert.False(saved.GetPhoneHD[1]);
    }

    [Fact]
    public void SameDayKeepsTheSaveAndARestartKeepsSaveAndPrefs()
    {
        TestGame.Start(data =>
        {
            data.freeHD = 1;
            data.ZhuanPanCount = 7;
            data.taskSld[2] = 4;
        });
        // The pref and moneyQuan are changed after start; moneyQuan reaches disk only through the
        // explicit SaveByJson.
        PlayerPrefs.SetString("BGSoundSwitch", "true");
        TestGame.Data.moneyQuan = 42;
        Singleton<HD_DataManager>.Instance.SaveByJson();

        // New would pick a new temp folder; Restart puts the old one back before starting.
        TestGame.Restart();
        Assert.Equal(new[] { 1, 7, 4, 42 }, new[] { TestGame.Data.freeHD, TestGame.Data.ZhuanPanCount, TestGame.Data.taskSld[2], TestGame.Data.moneyQuan });
        Assert.Equal("true", PlayerPrefs.GetString("BGSoundSwitch"));
    }

    [Fact]
    public void RankGetsAGuestAndOnlineMinutesAdvanceTaskZeroUntilDone()
    {
        TestGame.Start();
        // The pattern needs exactly four digits after the name, since the word boundary rejects a
        // fifth.
        Assert.Matches("GameRank.setDefaultUserInfo 1 游客\\d{4}\\b", TestGame.Log.ToString());

        // 设置界面暂停游戏时间，在线时间按真实时间计
        GameHost.Command("open PanelSetting");
        // One minute gives taskSld[0] = 1; after 300 seconds in total it is 5 and taskType[0] is
        // 1.
        TestGame.Wait(60);
        Assert.Equal(1, TestGame.Data.taskSld[0]);
        TestGame.Wait(240);
        Assert.Equal(5, TestGame.Data.taskSld[0]);
        Assert.Equal(1, TestGame.Data.taskType[0]);

        TestGame.Wait(60);
        TestGame.Data.taskSld[0] = 0;
        // Once taskType[0] is 1, further time leaves a reset taskSld[0] at 0.
        TestGame.Wait(120);
        Assert.Equal(0, TestGame.Data.taskSld[0]);
    }

    [Fact]
    public void BackKeyOpensTheExitDialogAndQuits()
    {
        TestGame.Start();
        // The back command returns false, and the engine loop records a quit.
        Assert.False(GameHost.Command("back"));
        Assert.True(EngineLoop.hasQuit);
        Assert.Contains("LyGames.openExitGame", TestGame.Log.ToString());
    }

    private static HttpListener __Serve(string body)
    {
        // Port 0 lets the system pick a free port, which is then released so HttpListener can bind
        // it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        Environment.SetEnvironmentVariable("WEBREQUEST_HOST", "http://127.0.0.1:" + port);
        // The background task answers a single request, then ends.
        Task.Run(() =>
        {
            HttpListenerContext context = server.GetContext();
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        });
        return server;
    }
}
