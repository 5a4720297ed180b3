/*
 * After a delay, shows the plane, stretches its x scale to 10 over one second, eases it back to 0
 * over another, then hides it and clears isPlaying.
 */
using UnityEngine;
using System.Collections;

public class ESpearAttack : DAttackable {

	bool _isPlaying = false;

	public Transform plane;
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
		plane.gameObject.SetActive (true);
		// Each scaleTo starts from the plane's current scale, so the first stretch begins wherever
		// the previous attack left it.
		yield return StartCoroutine(scaleTo(new Vector3(10,1,1), 1));
		yield return StartCoroutine(scaleTo(new Vector3(0,1,1), 1));
		plane.gameObject.SetActive (false);
		yield return 0; 
		_isPlaying = false;
	}
	
	//scale plane to the desired value
	IEnumerator scaleTo(Vector3 target, float duration)
	{
		bool _running= true;
		Vector3 start = plane.localScale;
		float sTime = Time.time;
		while (_running) {
			//if duration==0, still work
			float ease = 1;
			//get ease value
			if(duration>0)
			{
				ease = Easing.Exponential.easeOut((Time.time-sTime)/duration);
			}
			plane.localScale = Vector3.Lerp(start,target, ease);
			yield return 0;
			// Ends after the duration has passed or ease reaches 1.
			if(Time.time-sTime>duration || ease>=1)
			{
				_running = false;
			}
		}
	}
}
