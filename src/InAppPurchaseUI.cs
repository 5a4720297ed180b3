/*
 * Shows the shop panel, which offers three light packs for purchase and has a CLOSE button.
 * CreateUI builds the panel once into the static instance. On every call it replaces callback with
 * the one given, so the latest caller is the one notified on close. OnButtonPressed maps userData
 * 0 to closing and 1 to 3 to purchases of products 0 to 2 through OpenIABTest, and shows a popup
 * when a purchase cannot start. After any press it saves the current light count.
 */
using UnityEngine;

public class InAppPurchaseUI : MonoBehaviour
{
	public static InAppPurchaseUI instance;
	
	public UIAtlas atlas1 ;
	public UIFont font1 ;
	
	/// <summary>
	/// When set, it is invoked just before CLOSE destroys the panel.
	/// </summary>
	public System.Action callback ;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnDestroy() {
		instance = null ;
	}
	
	public static InAppPurchaseUI CreateUI(System.Action callback) {
		
		if(instance == null) {
			GameObject obj = UIObjectInstantiator.CreateObject("Prefabs/UI/InAppPurchase");
			instance = obj.GetComponent<InAppPurchaseUI>() ;
			instance.ShowUI();			
		}
		instance.callback = callback ;
		return instance;
	}
	
	public void ShowUI() {
		UISprite sun = DUIComponent.AddSprite(gameObject,atlas1,"shine",0);
		{
			// animate select
			Vector3 from = new Vector3(Screen.height*0.9f,Screen.height*0.9f,1.0f) ;
			Vector3 to = new Vector3(Screen.height,Screen.height,1.0f) ;
			DUIAnimation.ScaleFromTo(sun,1.0f,from,to,Easing.Exponential.easeOut,UITweener.Style.Once,0.1f);
		}
		
		GameObject closeButton = DUIComponent.AddButton(gameObject,atlas1,"button brown","button grey",gameObject,"OnButtonPressed",0);
		
		UIButtonMessage button = closeButton.GetComponent<UIButtonMessage>();
		button.userData = 0 ;
		
		UILabel label = DUIComponent.AddLabel(gameObject,font1,"CLOSE",GameTextStyles.MAIN_BUTTON,1) ;
		label.transform.parent = closeButton.transform ;
		DUIPosition.RelativePosition(label,button,DUIPosition.Position.FromCenter);
		
		DUIAnimation.ScaleFromTo(closeButton,1.0f,Vector3.zero,Vector3.one,Easing.Bounce.easeOut,UITweener.Style.Once,0.1f);
		closeButton.transform.localScale = Vector3.zero ;
		
		// Button captions come from OpenIABTest.PRICES by index 0 to 2, so it needs at least three
		// entries; amounts are fixed display text.
		string[] names = OpenIABTest.PRICES ;
		string[] amounts = { "1,000", "10,000", "50,000" } ;
		
		//============================
		Vector2 mask = new Vector2(closeButton.GetComponent<UIImageButton>().target.transform.localScale.x*1.1f
		,	closeButton.GetComponent<UIImageButton>().target.transform.localScale.y*4.0f) ;
		// Each pack box is 1.1 close-button widths by 4 heights, and the boxes sit in a horizontal
		// row.
		DUILayout layoutFree = DUIComponent.CreateLayout(gameObject,DUILayout.Layout.Horizontal) ;
		for(int i=0; i < 3 ; i++) {
			GameObject bmask = DUIComponent.AddButton(gameObject,atlas1,"white bg","white bg",null,string.Empty,0,mask) ;
			bmask.GetComponent<UIImageButton>().target.color = Color.black ;
			bmask.GetComponent<Collider>().enabled = false ;
			
			UILabel label2 = DUIComponent.AddLabel(gameObject,font1,amounts[i],GameTextStyles.MAIN_NUMBER,1) ;
			label2.transform.parent = bmask.transform ;
			DUIPosition.RelativePosition(label2.gameObject,bmask,DUIPosition.Position.Top,0.05f);
			
			
			// Pack images are looked up by the names light0, light1 and light2.
			UISprite image= DUIComponent.AddSprite(gameObject,atlas1,"light"+i,0);
			image.transform.parent = bmask.transform ;
			DUIPosition.RelativePosition(image.gameObject,bmask,DUIPosition.Position.FromCenter);
			
			GameObject button1 = DUIComponent.AddButton(gameObject,atlas1,"button brown","button grey",gameObject,"OnButtonPressed",0);
		
			UIButtonMessage button1msg = button1.GetComponent<UIButtonMessage>();
			// userData i+1 gives 1, 2 and 3, which OnButtonPressed turns into product indices 0, 1
			// and 2.
			button1msg.userData = i+1 ;
			button1.transform.parent = bmask.transform ;
			DUIPosition.RelativePosition(button1,bmask,DUIPosition.Position.Bottom,0.03f,0.0f);
			
			UILabel label1 = DUIComponent.AddLabel(gameObject,font1,names[i],GameTextStyles.MAIN_NUMBER,1) ;
			label1.transform.parent = button1.transform ;
			DUIPosition.RelativePosition(label1,button1msg,DUIPosition.Position.FromCenter);
			
			layoutFree.AddChild(bmask);
			// The boxes grow in at 0.1, 0.2 and 0.3 seconds, from left to right.
			DUIAnimation.ScaleFromTo(bmask,1.0f,Vector3.zero,Vector3.one,Easing.Bounce.easeOut,UITweener.Style.Once,(i+1)*0.1f);
			bmask.transform.localScale = Vector3.zero ;
		}
		layoutFree.UpdateChildrenPosition();
		
		DUILayout layout = DUIComponent.CreateLayout(gameObject
						,DUILayout.Layout.Vertical,closeButton.GetComponent<UIImageButton>().target.transform.localScale.y*0.5f);
		layout.AddChild(layoutFree);
		layout.AddChild(closeButton);
		layout.UpdateChildrenPosition();
		
	}
	
	void OnButtonPressed(GameObject sender) {
		int index = (int)sender.GetComponent<UIButtonMessage>().userData ;
		switch(index) {
		case 0 :
			if(callback != null) {
				callback();
			}
			Destroy(gameObject);
			break ;
		case 1 :
			// Purchase returns false when the product cannot be bought at the moment.
			if(!OpenIABTest.Purchase(0)) {
				PopupUI.CreateUI("Products not available at the moment.",null);
			}
			break ;
		case 2 :
			if(!OpenIABTest.Purchase(1)) {
				PopupUI.CreateUI("Products not available at the moment.",null);
			}
			break ;
		case 3 :
			if(!OpenIABTest.Purchase(2)) {
				PopupUI.CreateUI("Products not available at the moment.",null);
			}
			break ;
		}
		// Runs after every press, including CLOSE after Destroy has been called, and writes
		// Global.lightCount to the Lights preference.
		PlayerPrefs.SetInt("Lights", Global.lightCount);
		PlayerPrefs.Save();
	}
}
