/*
 * On start, fetches a date string from url and stores it, cut to midnight, in serverTime, then
 * sets hasTime. A network error leaves both static fields as they were.
 */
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
			// A body that is not a date leaves the time unknown.
			if (!DateTime.TryParse (serverDate, out serverTime)) {
				hasTime = false;
				yield break;
			}
			// Drops the time of day, so 14:30 becomes 00:00 on the same day.
			serverTime = serverTime.Subtract (serverTime.TimeOfDay);
			Debug.Log("Date: " +serverTime.ToString());
			hasTime = true;
		}
	}

}
