using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game's ads: MobileCore's stickee, the Audience Network interstitial and the reward video.
/// </summary>
public static class DAdController {

	private const string REWARD_PLACEMENT = "rewardedVideo";

	// The first interstitial is loaded when the class is first used.
	static DAdController () {
		FbAudienceNetworkAndroid.LoadInterstitial ();
	}

	public static void ShowStickee(){
		MobileCoreAd.ShowStickee ();
	}

	/// <summary>
	/// Shows the loaded interstitial and loads the next one.
	/// </summary>
	public static void ShowInterstitial(){
		FbAudienceNetworkAndroid.ShowInterstitial ();
		FbAudienceNetworkAndroid.LoadInterstitial ();
	}

	/// <summary>
	/// False when no video is ready; a video watched to the end gives 20 lights.
	/// </summary>
	public static bool ShowRewardVideo(){
		if (!Advertisement.IsReady (REWARD_PLACEMENT)) {
			return false;
		}
		ShowOptions options = new ShowOptions ();
		options.resultCallback = OnVideoResult;
		Advertisement.Show (REWARD_PLACEMENT, options);
		return true;
	}

	static void OnVideoResult(ShowResult result){
		if (result == ShowResult.Finished) {
			Global.lightCount += 20;
			Global.SaveLights ();
		}
	}
}
