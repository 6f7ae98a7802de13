namespace nortebex
{
    /// <summary>
    /// 界面接口
    /// </summary>
    public interface IBasePanel
    {
    }
}
