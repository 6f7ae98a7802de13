/*
 * Animates a pooled group of children: Fly drops the group from two units above the first point
 * onto it, then sends the children one by one to the second point, hiding each on arrival. Each
 * enable schedules a despawn to "UIPool" after DelayTime seconds.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using DG.Tweening;

using PathologicalGames;

public class HD_FlyCtrl : MonoBehaviour {

	public float DelayTime=2;

	List<Vector3> vector3s = new List<Vector3>();

	Vector3 posEnd;

	void Awake()
	{
		for(int i=0;i<transform.childCount;i++)
		{
			// Start layout captured once so Fly can restore children moved and shrunk by an
			// earlier run.
			vector3s.Add(transform.GetChild(i).localPosition);
		}
	}

	void OnEnable()
	{

		CancelInvoke();
		Invoke("Recycle",DelayTime);
	}

	public void Fly(Vector3 pos1,Vector3 pos2)
	{

		transform.position=pos1+Vector3.up*2;

		for(int i=0;i<transform.childCount;i++)
		{
			transform.GetChild(i).localScale=Vector3.one;

			transform.GetChild(i).localPosition=vector3s[i];
		}

		posEnd=pos2;

		transform.DOMove(pos1,0.3f).SetEase(Ease.OutCubic).OnComplete(
			()=>{

				StartCoroutine("__Fly" );

			}
		);
			
	}

	IEnumerator __Fly()
	{
		for(int i=0;i<transform.childCount;i++)
		{		 
			Transform hd=transform.GetChild(i);

			hd.DOMove(posEnd,0.5f).OnComplete(
				()=>{
				
					hd.localScale=Vector3.zero;

				}
			);

			// Staggers departures; four children leave at 0, 0.15, 0.30 and 0.45 seconds.
			yield return new WaitForSeconds(0.15f);
		}
	}


	void Recycle()
	{
		PoolManager.Pools ["UIPool"].Despawn (transform);
	}





	void OnDisable()
	{
		StopAllCoroutines();
		CancelInvoke();
	}
}
