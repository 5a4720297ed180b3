/*
 * Attack that makes the player immortal for two seconds and then clears isPlaying. One second
 * later it shows the HUD buttons again, if the HUD exists and is enabled.
 */
using UnityEngine;
using System.Collections;

public class FireAttack : DAttackable{

	private bool _isPlaying = false;

	public override void attack(){
		_isPlaying = true;

		StartCoroutine (attackFunc());
	}

	public override bool isPlaying{
		get{ return _isPlaying;}
	}

	private IEnumerator attackFunc(){

		PlayerController.instance.immortality = true;
		yield return new WaitForSeconds (2f);
		PlayerController.instance.immortality = false;

		_isPlaying = false;
		yield return new WaitForSeconds (1f);

		if((HudUI.instance != null) && (HudUI.instance.enable)){
			HudUI.instance.ButtonVisibility (true);
		}
	}
}
