using UnityEngine;

/// <summary>
/// Plays the button click (AudioController.ButtonSound) when its button is clicked.
/// </summary>
public class DUIButtonSound : MonoBehaviour {

	void OnClick () {
		AudioController.ButtonSound();
	}
}
