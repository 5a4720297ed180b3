/*
 * Attack that clones the bomb template after releaseDelay seconds, activates it and pushes it to
 * the right. isPlaying stays true for 0.2 seconds after the release, and a second later the HUD
 * buttons return if the HUD exists and is enabled.
 */
using UnityEngine;
using System.Collections;

public class BombAttack : DAttackable{

	private bool _isPlaying = false;
	public GameObject bomb;
	public float releaseDelay = 0f;

	public override void attack(){
		_isPlaying = true;

		StartCoroutine (attackFunc());
	}

	public override bool isPlaying{
		get{ return _isPlaying;}
	}

	private IEnumerator attackFunc(){

		yield return new WaitForSeconds (releaseDelay);
		GameObject clone = Instantiate (bomb, bomb.transform.position, bomb.transform.rotation) as GameObject;
		clone.SetActive (true);
		// This is a single push along +x, so the template must carry a Rigidbody2D or GetComponent
		// returns null here.
		clone.GetComponent<Rigidbody2D> ().AddForce (Vector2.right*200);
		yield return new WaitForSeconds (0.2f);

		_isPlaying = false;
		yield return new WaitForSeconds (1f);

		if((HudUI.instance != null) && (HudUI.instance.enable)){
			HudUI.instance.ButtonVisibility (true);
		}
	}
}
