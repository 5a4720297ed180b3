using UnityEngine;
using UnityEngine.SceneManagement;

public class KeepAlive : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
		// Survives scene loads. Reloading a scene containing it adds another copy.
		DontDestroyOnLoad(gameObject);
	}
}
