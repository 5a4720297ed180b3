/*
 * Moves the object along its local right axis at speed units per second.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	public float speed = 5f;
	public float angle = 45f;

	void Start () {
	}

	void Update () {
		transform.position += transform.right * speed * Time.deltaTime;
	}
}
