/*
 * Replays the footstep clip while the player is Running, once every clip length plus 0.1 seconds,
 * and stops the sound in any other state.
 */
using UnityEngine;

public class FootStepSoundMaker : MonoBehaviour {

	private AudioSource source;
	private float timer = 0;
	public float speed = 0.3f;

	void Start () {
		source = GetComponent<AudioSource> ();
		speed = source.clip.length + 0.1f;
		source.volume = 0.7f;

		// Starting the timer full makes the first step sound on the first running frame.
		timer = speed;
	}
	
	void Update () {
		if ((PlayerController.instance) && (PlayerController.instance.playerState == PlayerStates.Running)) {

			if(timer < speed){
				timer += Time.deltaTime;
			}else{
				source.Stop ();
				AudioController.PlaySound (source);
				timer = 0;
			}

		} else {
			source.Stop ();
			timer = speed;
		}
	}
}
