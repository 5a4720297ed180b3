using UnityEngine;

public class FbAudienceNetworkAndroid : MonoBehaviour {

	private static bool isAdLoaded;
	public static string placementId ="YOUR_PLACEMENT_ID";
	private static string author = string.Empty;

	public static void LoadInterstitial()
	{

		// The thread is attached to the JVM before any Java call, so this also works off the main
		// thread.
		AndroidJNI.AttachCurrentThread();
		using (AndroidJavaClass class2 = new AndroidJavaClass("com.darkd.fbaudiencenetwork.FbAudienceNetwork"))
		{

			// author is overwritten on every call and only the latest value is kept.
			author = class2.CallStatic<string>("GetAuthor", new object[0]);
			class2.CallStatic("LoadInterstitialAd", new object[] { placementId });
		}
	}

	public static bool IsInterstitialLoaded()
	{
		AndroidJNI.AttachCurrentThread();
		using (AndroidJavaClass class2 = new AndroidJavaClass("com.darkd.fbaudiencenetwork.FbAudienceNetwork"))
		{
			author = class2.CallStatic<string>("GetAuthor", new object[0]);
			isAdLoaded = class2.CallStatic<bool>("IsAdAvailable", new object[0]);
		}
		return isAdLoaded;
	}

	public static void ShowInterstitial()
	{ 
	 		AndroidJNI.AttachCurrentThread();
			using (AndroidJavaClass class2 = new AndroidJavaClass("com.darkd.fbaudiencenetwork.FbAudienceNetwork"))
			{

				author = class2.CallStatic<string>("GetAuthor", new object [0]);
				class2.CallStatic("ShowInterstitialAd"); 
			}
 	}
}
