/*
 * Saves a few fields of the HD_DataManager singleton's data with SaveByJson, then checks that a
 * second manager's data holds the same values.
 */
using Xunit;

public class DataTests
{
    [Fact]
    public void SavedDataIsReadBackByANewManager()
    {
        TestGame.New();
        HD_DataManager manager = Singleton<HD_DataManager>.Instance;
        Assert.True(manager.data.isNewPlayerHD);
        manager.data.moneyQuan = 1234;
        manager.data.taskSld[3] = 2;
        manager.data.ZhuanPanHD[1] = true;
        manager.data.lastSignDate = manager.GetToday();
        manager.SaveByJson();

        // Built with new rather than through Singleton, so its data can only come from the saved
        // copy.
        HD_JsonData read = new HD_DataManager().data;
        Assert.Equal(1234, read.moneyQuan);
        Assert.Equal(2, read.taskSld[3]);
        Assert.True(read.ZhuanPanHD[1]);
        Assert.True(manager.JudgeTime(read.lastSignDate));
        Assert.Equal(13, read.taskType.Length);
    }
}
