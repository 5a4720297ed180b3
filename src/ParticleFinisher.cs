/*
 * On Finish, disables the collider so it stops triggering, then fades the particle material's tint
 * alpha to zero over 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class ParticleFinisher : MonoBehaviour {

	public ParticleEmitter particle;

	void Finish(){
		GetComponent<Collider2D> ().enabled = false;
		StartCoroutine (changeAlpha());
	}

	private IEnumerator changeAlpha(){
		Material mat = particle.GetComponent<ParticleRenderer> ().material;
		float start = mat.GetColor ("_TintColor").a;
		Color col = mat.GetColor ("_TintColor");

		bool _running = true;
		float duration = 0.2f;
		float startTime = Time.time;

		while (_running) {

			// ease passes 1 after 0.2 seconds, and Mathf.Lerp clamps, so the alpha then stays at
			// 0.
			float ease = (Time.time - startTime) / duration;

			col.a = Mathf.Lerp(start, 0, ease);
			mat.SetColor("_TintColor", col);

			yield return 0;
		}
	}
}
