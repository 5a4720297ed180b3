using UnityEngine;

/// <summary>
/// The game's current phase, shared by every script; the game scene's own scripts act only in Play.
/// </summary>
public class GameState {

	public enum States {
		Menu,
		Play,
		Pause,
		Over
	}

	public static States state = States.Menu;
}
