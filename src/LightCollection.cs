/*
 * Counts the pickup both globally and for the level, plays its sound, then sends Finish to its own
 * object.
 */
using UnityEngine;

public class LightCollection : MonoBehaviour {

	public void Collect(){
		Global.lightCount ++;
		LevelController.instance.LightsCollected++;
		AudioController.PlaySound (GetComponent<AudioSource> ());
		gameObject.SendMessage ("Finish", SendMessageOptions.DontRequireReceiver);
	}
}
