using System;
using UnityEngine;
using System.Collections;

public class ServerTime : MonoBehaviour {

	public static DateTime serverTime;
	public static bool hasTime = false;
	public string url = "http://game-server.example/BIO/GetServerTime";
	void Start () {
		StartCoroutine (TimeCheck ());
	}

	private IEnumerator TimeCheck(){
		WWW www = new WWW (url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			string serverDate = www.text;
			// On a parse failure serverTime becomes DateTime.MinValue, yet hasTime is still set.
			DateTime.TryParse (serverDate, out serverTime);
			// Drops the time of day so only the date is kept.
			serverTime = serverTime.Subtract (serverTime.TimeOfDay);
			Debug.Log("Date: " +serverTime.ToString());
			hasTime = true;
		}
	}

}
