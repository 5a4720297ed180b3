using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Menu scene's start: loads what the player owns and has chosen, and holds it for every
/// screen; also the leaderboard entry points.
/// </summary>
public class Global : MonoBehaviour {

	public static int lightCount = 0;

	/// <summary>
	/// Resources paths of the character prefabs; their attacks are sword, fire, arrow, bomb and
	/// dragon, in that order.
	/// </summary>
	public static string[] characters = new string[] {
		"Prefabs/Characters/Character0",
		"Prefabs/Characters/Character1",
		"Prefabs/Characters/Character2",
		"Prefabs/Characters/Character3",
		"Prefabs/Characters/Character4"
	};
	public static string[] characterTitles = new string[] {"SWORDSMAN", "FIRE MAGE", "ARCHER", "BOMBER", "DRAGON RIDER"};

	/// <summary>
	/// 1 for an owned character, 0 otherwise; the first one is always owned.
	/// </summary>
	public static int[] purchasedCharacters = new int[] {1, 0, 0, 0, 0};
	public static string currentCharacter = characters[0];
	public static int currentCharacterIndex = 0;

	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	void Awake () {
		lightCount = PlayerPrefs.GetInt ("Lights", 0);

		purchasedCharacters = new int[characters.Length];
		purchasedCharacters [0] = 1;
		for (int i = 1; i < characters.Length; i++) {
			purchasedCharacters [i] = PlayerPrefs.GetInt ("CP" + i, 0);
		}

		currentCharacterIndex = Mathf.Clamp (PlayerPrefs.GetInt ("CI", 0), 0, characters.Length - 1);
		currentCharacter = characters [currentCharacterIndex];

		AudioController.IsMusic = AudioController.IsSound = (PlayerPrefs.GetInt ("IsMusic", 1) == 1);

		GameTextStyles.CreateGameStyles ();
		LevelController.LoadLevels ();
	}

	public static void SaveLights(){
		PlayerPrefs.SetInt ("Lights", lightCount);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// 0 opens the Facebook leaderboard, 1 the Google Play one; each signs in first when needed.
	/// </summary>
	public static void ShowLeaderBoard(int type){
		if (type == 0) {
			if (FB.IsLoggedIn) {
				FBLeaderBoardUI.CreateUI ();
			} else {
				FB.Login ("email,publish_actions,user_friends", OnFBLoggedIn);
			}
		} else if (type == 1) {
			if (Social.localUser.authenticated) {
				Social.ShowLeaderboardUI ();
			} else {
				Social.localUser.Authenticate (OnSocialAuthenticated);
			}
		}
	}

	static void OnFBLoggedIn(FBResult result){
		if (FB.IsLoggedIn && (result == null || string.IsNullOrEmpty (result.Error))) {
			FBLeaderBoardUI.CreateUI ();
		}
	}

	static void OnSocialAuthenticated(bool success){
		if (success) {
			Social.ShowLeaderboardUI ();
		}
	}

	/// <summary>
	/// Sends the sum of the best scores of all levels to each leaderboard the player is signed in to.
	/// </summary>
	public static void SaveScoreOnLeaderBoard(){
		int total = 0;
		for (int i = 1; i <= LevelController.MaxLevels; i++) {
			total += PlayerPrefs.GetInt ("Score" + i, 0);
		}

		if (FB.IsLoggedIn) {
			Dictionary<string, string> form = new Dictionary<string, string> ();
			form.Add ("score", "" + total);
			FB.API ("/me/scores", Facebook.HttpMethod.POST, null, form);
		}

		if (Social.localUser.authenticated) {
			Social.ReportScore (total, LEADERBOARD_ID, OnScoreReported);
		}
	}

	static void OnScoreReported(bool success){
		Debug.Log ("Leaderboard score reported: " + success);
	}
}
