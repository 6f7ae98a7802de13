/*
 * Drops one pooled object from two units above the first point onto it, then moves it to the
 * second point and hides it by zero scale. Each enable schedules a despawn to "UIPool" after
 * DelayTime seconds.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
public class Money_FlyCtrl : MonoBehaviour {

	public float DelayTime=2;

	Vector3 posEnd;

	void OnEnable()
	{

		CancelInvoke();
		Invoke("Recycle",DelayTime);
	}

	public void Fly(Vector3 pos1,Vector3 pos2)
	{

		transform.position=pos1+Vector3.up*2;

		transform.localScale=Vector3.one;

		posEnd=pos2;

		transform.DOMove(pos1,0.3f).SetEase(Ease.OutCubic).OnComplete(
			()=>{
				transform.DOMove(posEnd,0.5f).OnComplete(
					()=>{
						transform.localScale=Vector3.zero;

					}
				);
			}
		);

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
