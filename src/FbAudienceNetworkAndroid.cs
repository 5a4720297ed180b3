/*
 * Bridges Unity to a Java interstitial-ad class through static JNI calls that load, query and show
 * the ad. Each method attaches the current thread to the Java VM, opens a new AndroidJavaClass
 * handle that the using block disposes, and reads GetAuthor before its main call. The three calls
 * share only the static fields.
 */
using UnityEngine;

public class FbAudienceNetworkAndroid : MonoBehaviour {

	private static bool isAdLoaded;
	public static string placementId ="YOUR_PLACEMENT_ID";
	private static string author = string.Empty;

	public static void LoadInterstitial()
	{

		// Attaching the calling thread to the Java VM lets the static calls below work when this
		// runs off Unity's main thread.
		AndroidJNI.AttachCurrentThread();
		using (AndroidJavaClass audienceNetwork = new AndroidJavaClass("com.darkd.fbaudiencenetwork.FbAudienceNetwork"))
		{

			author = audienceNetwork.CallStatic<string>("GetAuthor");
			audienceNetwork.CallStatic("LoadInterstitialAd", placementId);
		}
	}

	public static bool IsInterstitialLoaded()
	{
		AndroidJNI.AttachCurrentThread();
		using (AndroidJavaClass audienceNetwork = new AndroidJavaClass("com.darkd.fbaudiencenetwork.FbAudienceNetwork"))
		{
			author = audienceNetwork.CallStatic<string>("GetAuthor");
			// isAdLoaded is refreshed only here, so the value returned is the answer from this
			// call.
			isAdLoaded = audienceNetwork.CallStatic<bool>("IsAdAvailable");
		}
		return isAdLoaded;
	}

	public static void ShowInterstitial()
	{ 
	 		AndroidJNI.AttachCurrentThread();
			using (AndroidJavaClass audienceNetwork = new AndroidJavaClass("com.darkd.fbaudiencenetwork.FbAudienceNetwork"))
			{

				author = audienceNetwork.CallStatic<string>("GetAuthor");
				audienceNetwork.CallStatic("ShowInterstitialAd"); 
			}
 	}
}
