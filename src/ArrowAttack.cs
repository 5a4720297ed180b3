/*
 * Attack that spawns an active copy of the arrow template after releaseDelay seconds and keeps
 * isPlaying true for 0.2 seconds after the release. A second after that, it shows the HUD buttons
 * again if the HUD exists and is enabled.
 */
using UnityEngine;
using System.Collections;

public class ArrowAttack : DAttackable{

	private bool _isPlaying = false;
	public GameObject arrow;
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
		GameObject arr = Instantiate (arrow, arrow.transform.position, arrow.transform.rotation) as GameObject;
		arr.SetActive (true);

		yield return new WaitForSeconds (0.2f);

		_isPlaying = false;
		yield return new WaitForSeconds (1f);

		if((HudUI.instance != null) && (HudUI.instance.enable)){
			HudUI.instance.ButtonVisibility (true);
		}
	}
}
