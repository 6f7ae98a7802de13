using UnityEngine;

/// <summary>
/// 资源加载
/// </summary>
public class ResManager
{
    /// <summary>
    /// 刮卡奖品图片 0-4
    /// </summary>
    public Sprite LoadJiangPinSprites(int index)
    {
        return Resources.Load<Sprite>("JiangPin/" + index);
    }
}
