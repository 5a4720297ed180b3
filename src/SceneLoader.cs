/*
 * Loads the named scene delay seconds after this object starts.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {

	public string scene;
	public float delay;

	void Start () {
		Invoke ("LoadScene", delay);
	}

	private void LoadScene(){
		Application.LoadLevel (scene);
	}
	
	void Update () {
	
	}
}
