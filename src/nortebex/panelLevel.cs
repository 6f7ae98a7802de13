namespace nortebex
{
    /// <summary>
    /// 界面层级
    /// </summary>
    public enum panelLevel
    {
        Normal,
    }
}
