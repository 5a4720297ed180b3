/*
 * Wraps one shared MobilecoreAndroid plugin instance for interstitial and stickee ads. The first
 * Start creates the static instance with user properties and three ad units, then registers
 * ad-unit event listening, and later components reuse it. The static show and hide methods do
 * nothing until that has happened. The plugin reports back through the listener methods, which
 * store the latest response or event name in per-instance strings.
 */
using System;
using UnityEngine;
using UnityAndroid;

public class MobileCoreAd : MonoBehaviour, MobilecoreCallbackListener, MobilecoreOnAdUnitEventListener
{
	/// <summary>
	/// Each status string reads "-" until its callback first fires, and afterwards holds only the
	/// most recent value.
	/// </summary>
	private string offerwallCallbackString = "-";
	private string isDirectToMarketReadyString = "-";
	private string isStickeeShowingString = "-";
	private string isStickeeShowingOffersString = "-";
	
	private string eventStringInterstitial = "-";
	private string eventStringStickeez = "-";
	private string eventStringDTM = "-";
	
	public const string DEV_HASH = "YOUR_DEV_HASH";
	
	private static MobilecoreAndroid mMobilecoreAndroid;
	
	void Start()
	{
		// The field is static, so only the first Start across all instances initializes the
		// plugin.
		if (mMobilecoreAndroid == null)
		{
			//optional: set the UserProperties:
			MobilecoreUserProperties userProperties = new MobilecoreUserProperties();
			// Targets users aged 15 to 40.
			userProperties.setAgeRange(15, 40);
			userProperties.setGender(MobilecoreUserProperties.GENDER_BOTH);

			//initialize Plugin:
			mMobilecoreAndroid = new MobilecoreAndroid(DEV_HASH, 0, gameObject, userProperties, new String[] {"INTERSTITIAL", "DIRECT_TO_MARKET", "STICKEEZ"});
			mMobilecoreAndroid.SetAdUnitEventListener();
		}
	}

	public static void ShowInterstitial()
	{
		// The field stays null until some Start has run, so calls made before that are silently
		// ignored.
		if (mMobilecoreAndroid != null)
		{
			//show Interstitial
			mMobilecoreAndroid.ShowInterstitial();   
		}
	}

	public static void ShowStickee()
	{
		if (mMobilecoreAndroid != null)
		{
			//show Stickee
			mMobilecoreAndroid.ShowStickee();

			//set the position of Stickee ad:
			mMobilecoreAndroid.SetStickeezPosition(12);

		}
	}

	public static void HideStickee()
	{
		if (mMobilecoreAndroid != null)
		{
			//hide Stickee
			mMobilecoreAndroid.HideStickee();
		}
	}

	public void Update()
	{
		//if user clicks back button on smart device
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// Escape is how Unity reports the Android back button, and the plugin is told of each
			// release.
			if(mMobilecoreAndroid.OnBackPressed()) return;
		}
	}

	//Get Primary Ad Unit callbacks
	public void OnConfirmation(String responseString)
	{
		// The response is stored before the checks, so unrecognized responses are still recorded.
		offerwallCallbackString = responseString;

		// These are exact string matches, and any response other than these three is only stored,
		// not logged.
		if (responseString == "INTERSTITIAL_BACK") {
			print ("OnConfirmation, CallbackEvent.INTERSTITIAL_BACK");
		}
		
		if (responseString == "INTERSTITIAL_NO_CONNECTION") {
			print ("OnConfirmation, CallbackEvent.INTERSTITIAL_NO_CONNECTION");
		}
		
		if (responseString == "INTERSTITIAL_QUIT") {
			print ("OnConfirmation, CallbackEvent.INTERSTITIAL_INTERSTITIAL_QUIT");
		}
		
	}
	
	public void OnInterstitialEvent(String eventName)
	{
		// Only the latest event is kept, prefixed with its ad unit.
		eventStringInterstitial = "OnInterstitialEvent_" + eventName;
	}
	
	public void OnStickeezEvent(String eventName)
	{
		eventStringStickeez =  "OnStickeezEvent_" + eventName;
	}
	
	public void OnDirectToMarketEvent(String eventName)
	{
		eventStringDTM = "OnDirectToMarketEvent_" + eventName;
	}
}
