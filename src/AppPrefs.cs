using UnityEngine;

/// <summary>
/// The game's saved settings, kept in PlayerPrefs; values are written to disk only by Flush.
/// </summary>
public static class AppPrefs {

	public static int GetInt(string key, int def = 0){
		return PlayerPrefs.GetInt (key, def);
	}

	public static void SetInt(string key, int value){
		PlayerPrefs.SetInt (key, value);
	}

	public static string GetString(string key, string def = ""){
		return PlayerPrefs.GetString (key, def);
	}

	public static void SetString(string key, string value){
		PlayerPrefs.SetString (key, value);
	}

	public static void Flush(){
		PlayerPrefs.Save ();
	}
}
