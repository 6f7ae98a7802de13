using UnityEngine;

/// <summary>
/// 预热手机界面
/// </summary>
public class GetPhone_Panel : MonoBehaviour
{
    //是否正在进行，进行中不能切换界面
    public bool isZhuaning;
}
