/*
 * After a delay, shows the plane and eases its local scale toward targetScale over scaleTime,
 * clearing isPlaying once scaling ends.
 */
using UnityEngine;
using System.Collections;

public class EScaleAttack : DAttackable {

	bool _isPlaying = false;
	public Transform plane;
	public float releaseDelay;
	public Vector3 targetScale;
	public float scaleTime;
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
		yield return StartCoroutine(scaleTo(targetScale, scaleTime));
		yield return 0; 
		_isPlaying = false;
	}
	
	//scale plane to the desired value
	IEnumerator scaleTo(Vector3 target, float duration)
	{
		// Starts from the current scale, which earlier attacks may have changed.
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
			// Stops once elapsed time passes duration or ease reaches 1; with duration 0 or below
			// ease stays 1, so one frame sets the target.
			if(Time.time-sTime>duration || ease>=1)
			{
				_running = false;
			}
		}
	}
}
