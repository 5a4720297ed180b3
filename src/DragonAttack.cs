/*
 * Fires a copy of the fire object after a delay and reports playing until one second after
 * release.
 */
using UnityEngine;
using System.Collections;

public class DragonAttack : DAttackable {

	bool _isPlaying = false;

	public GameObject fire;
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
		
		GameObject clone =  Instantiate (
			fire,
			fire.transform.position,
			fire.transform.rotation
			) as GameObject;
		clone.SetActive (true);
		clone.GetComponent<Rigidbody2D> ().AddForce (Vector2.right * 100f);
		// isPlaying clears one second after release; HUD buttons return one second later, only if
		// HudUI exists and is enabled.
		yield return new WaitForSeconds (1f);
		_isPlaying = false;
		yield return new WaitForSeconds (1f);

		if((HudUI.instance != null) && (HudUI.instance.enable)){
			HudUI.instance.ButtonVisibility (true);
		}
	}
}
