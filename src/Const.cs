/// <summary>
/// 常量与开关
/// </summary>
public class Const
{
    //手机功能开关，由远程开关打开
    public bool isOpenGetPhone = false;
    //排行榜模式
    public int modeId = 1;
    //广告位：0 设置界面横幅  1 关闭红包时的原生广告  2 激励视频
    public string[] AdList = new string[] { "banner", "native", "video" };
    //关闭红包次数，每两次打开一次原生广告
    public int chaping_count = 0;
}
