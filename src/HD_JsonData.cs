/// <summary>
/// 玩家存档数据
/// </summary>
public class HD_JsonData
{
    public int moneyQuan;//金币
    public int caiShenCount;//财神红包次数
    public int freeHD;//每日免费领次数
    public int GetPhoneCount;
    public int ZhuanPanCount;//转盘次数
    public int ChengYuCount;
    public int GuaKaCount;//刮卡次数
    public int signCount;//签到天数
    public int withdrawReq;//提现条件次数

    /// <summary>
    /// A new save starts with the new-player red packet available.
    /// </summary>
    public bool isNewPlayerHD = true;//新人红包
    public bool isCanGetPhone;
    public bool isWithdraw3;//是否已提现3000金币
    public bool AiChou;//自动抽奖

    public string dayLoadDate = "";//上次登录日期
    public string lastSignDate = "";//上次签到日期

    /// <summary>
    /// Thirteen entries, indexed like HD_DataManager.taskArray; a save must keep this length.
    /// </summary>
    public int[] taskSld = new int[13];//任务进度
    public int[] taskType = new int[13];//任务状态 0未完成 1可领取 2已领取
    public bool[] ZhuanPanHD = new bool[3];//转盘红包是否已领取
    public bool[] GetPhoneHD = new bool[4];//话费红包是否已领取
    public int[] tedayGetProp = new int[1];
}
