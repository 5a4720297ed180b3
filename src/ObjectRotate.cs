using UnityEngine;

public class ObjectRotate : MonoBehaviour {

	public Vector3 size = new Vector3(128, 128, 1);
	public float speed = 1;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// speed is in full turns per second: 1 means 360 degrees a second.
		transform.Rotate (Vector3.forward, speed * Time.deltaTime * 360);
	}
}
