using UnityEngine;

public class DestroyOnFall : MonoBehaviour {

	bool isOnGround;
	float timer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Once landed, it is removed after more than 1 s without ground contact, or when it drops
		// below y = -10.
		if (timer>1 || transform.position.y<-10) {
			Destroy(gameObject);
		}else if(isOnGround)
		{
			timer+=Time.deltaTime;
		}
	}

	void OnCollisionStay2D(Collision2D hit)
	{
		isOnGround = true;
		timer = 0;
	}
}
