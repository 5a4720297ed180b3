/*
 * Attack that waits releaseDelay seconds and then, for attackTime seconds, makes the player
 * immortal, shows the arrow object, zooms the camera in, starts the HUD timer and raises the
 * player's maxSpeed by boostSpeed. Afterwards it undoes these effects and clears isPlaying, and
 * the HUD buttons return a second later.
 */
using UnityEngine;
using System.Collections;

public class SwordAttack : DAttackable{

	private bool _isPlaying = false;
	public GameObject arrow;
	public float releaseDelay = 0f;
	public float maxSpeed;
	public float boostSpeed;
	public float attackTime = 3f;

	public override void attack(){
		_isPlaying = true;

		StartCoroutine (attackFunc());
	}

	public override bool isPlaying{
		get{ return _isPlaying;}
	}

	private IEnumerator attackFunc(){

		yield return new WaitForSeconds (releaseDelay);

		PlayerController.instance.immortality = true;
		arrow.SetActive (true);

		SmoothFollow2D.instance.ZoomIn ();

		HudUI.instance.SetAttackTime (attackTime);
		PlayerController.instance.maxSpeed = maxSpeed + boostSpeed;

		yield return new WaitForSeconds (attackTime);

		SmoothFollow2D.instance.ZoomOut ();

		arrow.SetActive (false);
		PlayerController.instance.immortality = false;

		// Sets the player's maxSpeed to this component's maxSpeed, not to whatever value the
		// player had before.
		PlayerController.instance.maxSpeed = maxSpeed;
		_isPlaying = false;

		yield return new WaitForSeconds (1f);

		if((HudUI.instance != null) && (HudUI.instance.enable)){
			HudUI.instance.ButtonVisibility (true);
		}
	}
}
