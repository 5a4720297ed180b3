// Stand-in for the MobileCore ad plug-in for Android: there is no ad network here, so an
// interstitial answers "no connection" and a stickee is only marked as showing.
using UnityEngine;

namespace UnityAndroid {
	public class MobilecoreAndroid {
		private GameObject callbackObject;
		private bool stickeeShowing;

		public MobilecoreAndroid(string devHash, int logLevel, GameObject callbackObject, object userProperties, string[] adUnits) {
			this.callbackObject = callbackObject;
			Debug.Log("MobilecoreAndroid: initialised with " + (adUnits == null ? 0 : adUnits.Length) + " ad units");
		}

		public void SetAdUnitEventListener() {
			Debug.Log("MobilecoreAndroid: ad unit event listener set");
		}

		public void ShowInterstitial() {
			Debug.Log("MobilecoreAndroid: ShowInterstitial, no connection");
			if (callbackObject != null) {
				callbackObject.SendMessage("OnConfirmation", "INTERSTITIAL_NO_CONNECTION", SendMessageOptions.DontRequireReceiver);
			}
		}

		public void ShowStickee() {
			stickeeShowing = true;
			Debug.Log("MobilecoreAndroid: ShowStickee");
		}

		public void SetStickeezPosition(int position) {
			Debug.Log("MobilecoreAndroid: SetStickeezPosition " + position);
		}

		public void HideStickee() {
			stickeeShowing = false;
			Debug.Log("MobilecoreAndroid: HideStickee");
		}

		public bool OnBackPressed() {
			bool wasShowing = stickeeShowing;
			stickeeShowing = false;
			Debug.Log("MobilecoreAndroid: OnBackPressed, " + (wasShowing ? "stickee hidden" : "nothing to hide"));
			return wasShowing;
		}
	}

	public interface MobilecoreCallbackListener {
		void OnConfirmation(string responseString);
	}

	public interface MobilecoreOnAdUnitEventListener {
		void OnInterstitialEvent(string eventName);

		void OnStickeezEvent(string eventName);

		void OnDirectToMarketEvent(string eventName);
	}
}
