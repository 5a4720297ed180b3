/*
 * Destroys the whole root object once it stays off screen five seconds.
 */
using UnityEngine;

public class DestroyOnInvisible : MonoBehaviour {

	void OnBecameInvisible()
	{
		Invoke ("DestroyNow", 5);
	}
	void OnBecameVisible()
	{
		CancelInvoke ("DestroyNow");	
	}
	void DestroyNow()
	{
		Destroy (transform.root.gameObject);
	}
}
