using UnityEngine;

/// <summary>
/// The game scene's start: puts the selected character in the scene and lets the level builder
/// follow it.
/// </summary>
public class GamePlay : MonoBehaviour {

	public static GamePlay instance;

	public ObjectMaker objectMaker;

	void Awake () {
		instance = this;
		GameState.state = GameState.States.Play;

		GameObject prefab = Resources.Load (Global.currentCharacter, typeof(GameObject)) as GameObject;
		GameObject clone = Instantiate (prefab, transform.position, Quaternion.identity) as GameObject;
		clone.SetActive (true);
		objectMaker.relativeTransform = clone.transform;
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// A kill lifts the darkness a little.
	/// </summary>
	public void KillEffect(){
		HudUI.BlackEffectMinus ();
	}
}
