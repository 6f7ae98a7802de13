/*
 * Pooled tip: TxtId sets txtTip to a fixed message by id (empty for ids other than 0, 4 and 7).
 * DelayTime seconds after each enable, the tip despawns itself into the "UIPool" pool; disabling
 * cancels that despawn.
 */
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// 提示：显示对应文字，一段时间后回收
/// </summary>
public class UITipCol : MonoBehaviour {

	public float DelayTime=1.5f;

	void OnEnable()
	{
		CancelInvoke();
		Invoke("Recycle",DelayTime);
	}

	public void TxtId(int id)
	{
		string str="";
		switch(id)
		{
			case 0:
				str="今日次数已用完，明天再来吧";
				break;
			case 4:
				str="很遗憾，谢谢参与";
				break;
			case 7:
				str="正在进行中，请结束后再试";
				break;
		}
		transform.Find("txtTip").GetComponent<Text>().text=str;
	}

	void Recycle()
	{
		PoolManager.Pools ["UIPool"].Despawn (transform);
	}

	void OnDisable()
	{
		CancelInvoke();
	}
}
