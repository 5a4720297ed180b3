/*
 * Shows the free-lights panel with two offers, inviting Facebook friends and watching reward
 * videos. Each offer has a description, a reward line and an action button, and a CLOSE button
 * sits below them. CreateUI builds the panel once into the static instance, and OnDestroy clears
 * it. Every button routes to OnButtonPressed, which reads the button's userData: 0 returns to the
 * main menu, 1 sends a Facebook app request and 2 plays a reward video. OnFBResult receives the
 * request result, records the invited friend ids under the fblist preference and credits 20 lights
 * for each id not already recorded.
 */
using UnityEngine;
using System.Collections.Generic ;

public class FreeLightUI : MonoBehaviour
{
	public static FreeLightUI instance ;
	
	public UIAtlas atlas1 ;
	public UIFont font1 ;
	public UIFont font2 ;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnDestroy() {
		instance = null ;
	}
	
	public static FreeLightUI CreateUI() {
		if(instance == null) {
			GameObject obj = UIObjectInstantiator.CreateObject("Prefabs/UI/FreeLight");
			instance = obj.GetComponent<FreeLightUI>() ;
			instance.ShowUI();
		}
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
		
		string[] names = { "INVITE FRIENDS", "WATCH VIDEOS" } ;
		string[] descriptions = {
			"Invite facebook friends to earn free lights." 
			,	"Watch Videos to earn free lights."
		} ;
		string[] amounts = { "20 Each Friend", "20 Each Video" } ;
		
		//============================
		Vector2 mask = new Vector2(closeButton.GetComponent<UIImageButton>().target.transform.localScale.x*1.3f
		,	closeButton.GetComponent<UIImageButton>().target.transform.localScale.y*4.0f) ;
		
		// Each offer box is 1.3 widths by 4 heights of the close button's sprite, and its action
		// button is 1.1 widths by one height.
		Vector2 button1place = new Vector2(closeButton.GetComponent<UIImageButton>().target.transform.localScale.x*1.1f
		,	closeButton.GetComponent<UIImageButton>().target.transform.localScale.y) ;
		
		DUILayout layoutFree = DUIComponent.CreateLayout(gameObject,DUILayout.Layout.Horizontal) ;
		// The bound 2 must match the lengths of names, descriptions and amounts. The button
		// userData i+1 gives 1 for invite and 2 for videos.
		for(int i=0; i < 2 ; i++) {
			GameObject bmask = DUIComponent.AddButton(gameObject,atlas1,"white bg","white bg",null,string.Empty,0,mask) ;
			bmask.GetComponent<UIImageButton>().target.color = Color.black ;
			bmask.GetComponent<Collider>().enabled = false ;
			
			UILabel labelDes = DUIComponent.AddLabel(gameObject,font2,descriptions[i],GameTextStyles.MAIN_DESCRIPTION,1) ;
			// Wraps the description at 95% of the box width and hangs it from its top edge near
			// the top of the box.
			labelDes.lineWidth = (int)(mask.x*0.95f) ;
			labelDes.pivot = UIWidget.Pivot.Top ;
			labelDes.transform.parent = bmask.transform ;
			DUIPosition.RelativePosition(labelDes.gameObject,bmask,DUIPosition.Position.Top,0.05f,0.0f);
			
			
			UISprite image= DUIComponent.AddSprite(gameObject,atlas1,"light",0);
			UILabel labelAmount = DUIComponent.AddLabel(gameObject,font2,amounts[i],GameTextStyles.MAIN_DESCRIPTION,1) ;	
			DUILayout layoutAmount = DUIComponent.CreateLayout(gameObject,DUILayout.Layout.Horizontal
						,-image.transform.localScale.x*0.0f);
			layoutAmount.AddChild(image);
			layoutAmount.AddChild(labelAmount);
			layoutAmount.UpdateChildrenPosition();
			layoutAmount.transform.parent = bmask.transform ;
			DUIPosition.RelativePosition(layoutAmount.gameObject,bmask,DUIPosition.Position.FromCenter,0.1f);
			
			GameObject button1 = DUIComponent.AddButton(gameObject,atlas1,"button brown","button grey",gameObject,"OnButtonPressed",0
							,button1place);
		
			UIButtonMessage button1msg = button1.GetComponent<UIButtonMessage>();
			button1msg.userData = i+1 ;
			button1.transform.parent = bmask.transform ;
			DUIPosition.RelativePosition(button1,bmask,DUIPosition.Position.Bottom,0.03f,0.0f);
			
			UILabel label1 = DUIComponent.AddLabel(gameObject,font1,names[i],GameTextStyles.MAIN_NUMBER,1) ;
			label1.transform.parent = button1.transform ;
			DUIPosition.RelativePosition(label1,button1msg,DUIPosition.Position.FromCenter);
			
			layoutFree.AddChild(bmask);
			// Delays of (i+1)*0.1 stagger the boxes, so the first grows in at 0.1 s and the second
			// at 0.2 s.
			DUIAnimation.ScaleFromTo(bmask,1.0f,Vector3.zero,Vector3.one,Easing.Bounce.easeOut,UITweener.Style.Once,(i+1)*0.1f);
			bmask.transform.localScale = Vector3.zero ;
		}
		layoutFree.UpdateChildrenPosition();
		
		// Stacks the offer row above the close button, with a gap of half the button's height.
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
			// Opens the main menu before destroying this panel, so the menu takes its place.
			MainMenu.CreateUI();
			Destroy(gameObject);
			break ;
		case 1 :
			if(FB.IsLoggedIn) {
				// fblist holds a JSON array of friend ids already credited. Passing them as the
				// exclude list keeps those friends out of the request dialog, which allows up to
				// 100 recipients.
				string storedStr = PlayerPrefs.GetString("fblist",string.Empty);
				List<object> storedList = new List<object>(0) ;
				if(!string.IsNullOrEmpty(storedStr)) {
					storedList = MiniJsonExtensions.arrayListFromJson(storedStr);
				}
				 
				List<string> exceptionList = new List<string>(0);
				for(int i=0 ; i < storedList.Count; i++) {
					exceptionList.Add(storedList[i].ToString());
				}
				
				FB.AppRequest("Play \"Dont Fear\" with me.",null,null
							,exceptionList.ToArray(),100,string.Empty,string.Empty,OnFBResult);
			
			}
			else {
				// When the player is not logged in, only a login with these permissions is
				// requested. No invite is sent, so the player has to tap again after logging in.
				FB.Login("email,publish_actions,user_friends", null);
			}
			break ;
		case 2 :
			// ShowRewardVideo returns false when no video can be shown, and a popup then tells the
			// player.
			if(!DAdController.ShowRewardVideo()) {
				PopupUI.CreateUI("Video not available at the moment.",null);
			}
			break ;
		}
	}
	
	void OnFBResult(FBResult result) {
		// A request that returns an error credits nothing and leaves fblist unchanged.
		if(!string.IsNullOrEmpty(result.Error)) {
			return ;
		}	
		
		var dict = MiniJsonExtensions.DictionaryFromJson(result.Text);
		// Only results that carry a to array of recipient ids are credited.
		if(dict != null && dict.ContainsKey("to")) {
			List<object> managedRequestIds = (List<object>)dict["to"] ;
			
			string storedStr = PlayerPrefs.GetString("fblist",string.Empty);
			List<object> friendIdList = new List<object>(0) ;
			if(!string.IsNullOrEmpty(storedStr)) {
				friendIdList = MiniJsonExtensions.arrayListFromJson(storedStr);
			}
			
			int counter = 0 ;
			// Counts only ids not yet stored, so inviting a friend again earns nothing. With
			// fblist [a,b] and recipients [b,c,d], counter is 2, 40 lights are added and fblist
			// becomes [a,b,c,d].
			for(int i=0 ; i < managedRequestIds.Count; i++) {
				if(!friendIdList.Contains(managedRequestIds[i])) {
					counter ++ ;
					friendIdList.Add(managedRequestIds[i]);
				}
			}
			PlayerPrefs.SetString("fblist",MiniJsonExtensions.toJson(friendIdList));
			Global.lightCount += 20*counter ;
			PlayerPrefs.SetInt("Lights", Global.lightCount);
			// Saves the id list and the light total together in one save so they stay in step.
			PlayerPrefs.Save();
		}
	}
}
