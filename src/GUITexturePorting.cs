using UnityEngine;

/// <summary>
/// Stretches the GUITexture to cover the whole screen at start.
/// </summary>
public class GUITexturePorting : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Uses the screen size at start, so a later resolution change is not picked up.
		GetComponent<GUITexture>().pixelInset = new Rect(0,0
		,Screen.width,Screen.height) ;	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
