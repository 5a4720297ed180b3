/*
 * Holds four shared Arial TextStyle presets that stay null until CreateGameStyles runs, so that
 * call must come before any of them is read; calling it again replaces them with new instances.
 */
using UnityEngine;

public class GameTextStyles 
{
	public static TextStyle MAIN_BUTTON;
	public static TextStyle MAIN_NUMBER;
	public static TextStyle MAIN_DESCRIPTION;
	public static TextStyle MAIN_BLACK;

	public static void CreateGameStyles()
	{
		MAIN_BUTTON = new TextStyle ("Arial", 50, Color.white, new Vector2(.5f, .5f), new Vector2 (2f, 2f));
		MAIN_NUMBER = new TextStyle ("Arial", 50, Color.white, new Vector2(0f, 0f), new Vector2 (2f, 2f));
		MAIN_DESCRIPTION = new TextStyle ("Arial", 40, Color.white, new Vector2(0f, 0f), new Vector2 (0f, 0f));
		MAIN_BLACK = new TextStyle ("Arial", 50, Color.black, new Vector2(0f, 0f), new Vector2 (0f, 0f));
	}
}
