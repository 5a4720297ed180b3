/*
 * Raises a row of planes one after another after a delay, lowers them in the same order, then
 * hides them all and clears isPlaying. Each plane moves by its own moveTo coroutine, and
 * attackFunc only staggers their starts instead of waiting for them.
 */
using UnityEngine;
using System.Collections;

public class ESpikeAttack : DAttackable {

	bool _isPlaying = false;
	public Transform[] planes;
	public float releaseDelay;
	public override void attack()
	{
		_isPlaying = true;
		StartCoroutine (attackFunc ());
	}

	public override bool isPlaying
	{
		get {return _isPlaying ;}
	}

	IEnumerator attackFunc()
	{
		yield return new WaitForSeconds (releaseDelay);
		for(int i = 0; i<planes.Length;i++)
		{
			planes[i].gameObject.SetActive(true);
			// Keeps x and z and targets local y 0.2 over 0.2 s; with 4 planes the last one starts
			// 0.15 s after the first.
			StartCoroutine(moveTo(planes[i],new Vector3(planes[i].localPosition.x,0.2f, planes[i].localPosition.z),0.2f));
			yield return new WaitForSeconds(0.05f);
		}
		//wait a little before moving back
		yield return new WaitForSeconds(0.1f);
		//move back
		for(int i = 0; i<planes.Length;i++)
		{
			// Lowers each plane to local y -0.5, starting from wherever its rise has reached.
			StartCoroutine(moveTo(planes[i],new Vector3(planes[i].localPosition.x,-0.5f, planes[i].localPosition.z),0.2f));
			yield return new WaitForSeconds(0.05f);
		}
		//wait a moment before disable
		yield return new WaitForSeconds(0.05f);
		//disable
		for(int i = 0; i<planes.Length;i++)
		{
			planes[i].gameObject.SetActive(false);
		}
		_isPlaying = false;
	}
	
	//move plane to the desired position
	IEnumerator moveTo(Transform plane,Vector3 target, float duration)
	{
		bool _running= true;
		Vector3 start = plane.localPosition;
		float sTime = Time.time;
		while (_running) {
			//if duration==0, still work
			float ease = 1;
			//get ease value
			if(duration>0)
			{
				ease = Easing.Exponential.easeOut((Time.time-sTime)/duration);
			}
			plane.localPosition = Vector3.Lerp(start,target, ease);
			yield return 0;
			if(Time.time-sTime>duration || ease>=1)
			{
				_running = false;
			}
		}
	}
}
