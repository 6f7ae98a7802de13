/// <summary>
/// 游戏数据
/// </summary>
public class DataManager
{
    public GameData data = new GameData();
}
