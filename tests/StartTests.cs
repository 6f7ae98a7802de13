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
    }
}
