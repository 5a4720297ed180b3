/*
 * Plays the revival effect. It appears at the player's x at height 1 and grows from zero to scale
 * 10 over one second. It then puts the player 5 units above that point, sends Revive to the player
 * and Finish to itself, and destroys itself a second later while Finish fades its tint alpha out
 * over half a second.
 */
using UnityEngine;
using System.Collections;

public class Revive : MonoBehaviour {

	private GameObject player;

	void Start () {
		AudioController.PlaySound (GetComponent<AudioSource> ());
		player = PlayerController.instance.gameObject;
		StartCoroutine (revive());
	}

	private IEnumerator revive(){

		Vector3 pos = player.transform.position;
		pos.y = 1f;
		transform.position = pos;

		bool _running = true;
		Vector3 startScale = Vector3.zero;
		Vector3 endScale = new Vector3 (10, 10, 1);
		float startTime = Time.time;
		float duration = 1f;

		while (_running) {

			float ease = (Time.time - startTime) / duration;

			transform.localScale = Vector3.Lerp (startScale, endScale, ease);

			yield return 0;

			// The check comes after the yield, so one frame renders at full scale before the loop
			// ends.
			if (ease >= 1f) {
				_running = false;
			}
		}

		player.transform.position = pos + Vector3.up * 5;
		player.SendMessage ("Revive", SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage ("Finish", SendMessageOptions.DontRequireReceiver);

		yield return new WaitForSeconds (1f);

		Destroy (gameObject);
	}

	// Receives the "Finish" sent above: fades the effect out before it is destroyed.
	void Finish(){
		StartCoroutine (changeAlpha());
	}

	private IEnumerator changeAlpha(){

		Material mat = GetComponent<Renderer> ().material;
		float start = mat.GetColor ("_TintColor").a;
		Color col = mat.GetColor ("_TintColor");

		bool _running = true;
		float duration = 0.5f;
		float startTime = Time.time;

		while (_running) {

			// Lerp clamps, so after 0.5 seconds the alpha stays at 0 until the object is
			// destroyed.
			float ease = (Time.time - startTime) / duration;
		
			col.a = Mathf.Lerp(start, 0, ease);
			mat.SetColor("_TintColor", col);

			yield return 0;
		}
	}
}
