/*
 * Bobs the object up and down around its start position by up to distance, following a sine of
 * time scaled by speed.
 */
using UnityEngine;

public class PingPong : MonoBehaviour {

	public float distance = 1f;
	public float speed = 1f;

	private Vector3 startPos;

	void Start () {
		startPos = transform.localPosition;
	}
	
	void Update () {
		transform.localPosition = startPos + Vector3.up * Mathf.Sin (Time.time * speed) * distance;
	}
}
