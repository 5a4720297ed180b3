/*
 * Sends Die to colliders entering the trigger whose layer bit is set in the mask.
 */
using UnityEngine;

public class KillOnTrigger : MonoBehaviour {

	public LayerMask layer;

	void OnTriggerEnter2D(Collider2D hit)
	{
		if ((layer.value & (1 << hit.gameObject.layer)) != 0) {
			hit.SendMessage("Die",SendMessageOptions.DontRequireReceiver);
		}
	}
}
