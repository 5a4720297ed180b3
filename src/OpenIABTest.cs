using UnityEngine;
using OnePF;

/// <summary>
/// Billing for the three light packs through OpenIAB; lives in the Menu scene.
/// </summary>
public class OpenIABTest : MonoBehaviour {

	public static string[] PRICES = new string[] {"$0.99", "$4.99", "$9.99"};
	private static string[] SKUS = new string[] {"lights1000", "lights10000", "lights50000"};
	private static int[] LIGHTS = new int[] {1000, 10000, 50000};

	private static bool isBillingSupported = false;

	void Start () {
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;

		OpenIAB.init (new Options ());
	}

	void OnDestroy () {
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		// Nothing would credit a purchase any more, so none is offered until the next Start.
		isBillingSupported = false;
	}

	/// <summary>
	/// False when billing is not supported; else asks OpenIAB to buy pack index.
	/// </summary>
	public static bool Purchase(int index){
		if (!isBillingSupported) {
			return false;
		}
		OpenIAB.purchaseProduct (SKUS [index]);
		return true;
	}

	void OnBillingSupported(){
		isBillingSupported = true;
	}

	void OnBillingNotSupported(string error){
		isBillingSupported = false;
		Debug.Log ("Billing not supported: " + error);
	}

	void OnPurchaseSucceeded(Purchase purchase){
		int index = System.Array.IndexOf (SKUS, purchase.Sku);
		if (index >= 0) {
			Global.lightCount += LIGHTS [index];
			Global.SaveLights ();
		}
		OpenIAB.consumeProduct (purchase);
	}

	void OnPurchaseFailed(int errorCode, string error){
		Debug.Log ("Purchase failed: " + errorCode + " " + error);
	}
}
