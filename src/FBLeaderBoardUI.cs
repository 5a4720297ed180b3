/*
 * Builds a modal leaderboard panel and fills it with scores fetched from Facebook. CreateUI
 * instantiates the prefab once and keeps it in the static instance, which OnDestroy clears so a
 * later call builds a fresh panel. ShowUI lays out a black backdrop holding a scrollable vertical
 * list, adds a CLOSE button, shows a loader and then issues the Graph request. Its callback
 * FillData hides the loader and appends one row per score. The row sizes FillData uses, size2 and
 * size3, are set in ShowUI, so ShowUI has to run before the response arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class FBLeaderBoardUI : MonoBehaviour
{
	public static FBLeaderBoardUI instance ;
	
	public UIAtlas atlas1 ;
	public UIFont font1 ;
	
	/// <summary>
	/// Scrollable list that FillData appends score rows to; it is parented under the backdrop so
	/// the rows move with it.
	/// </summary>
	private DUILayout vLayout ;
	/// <summary>
	/// Row background size, 2.8 widths of the white bg sprite; size3 is 2.6 widths, so each row's
	/// label layout fits inside its row with a margin.
	/// </summary>
	private Vector2 size2 ;
	private Vector2 size3 ;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnDestroy() {
		instance = null ;
	}
	
	public static FBLeaderBoardUI CreateUI() {
		
		if(instance == null) {
			GameObject obj = UIObjectInstantiator.CreateObject("Prefabs/UI/FBLeaderBoard");
			// Moves the panel 10 units back along z from where the instantiator placed it.
			obj.transform.localPosition -= Vector3.forward*10.0f ;
			instance = obj.GetComponent<FBLeaderBoardUI>() ;
			instance.ShowUI();
		}
		return instance;
	}
	
	public void ShowUI() {
		GameObject sun = DUIComponent.AddButton(gameObject,atlas1,"shine","shine",null,string.Empty,9);
		sun.GetComponent<BoxCollider>().center += Vector3.forward*2.0f ;
		{
			// animate select
			Vector3 from = new Vector3(Screen.height*0.9f,Screen.height*0.9f,1.0f) ;
			Vector3 to = new Vector3(UIRoot.width,UIRoot.width,1.0f) ;
			DUIAnimation.ScaleFromTo(sun,1.0f,from,to,Easing.Exponential.easeOut,UITweener.Style.Once,0.1f);
		}
				
		//============================
		UISprite sprite = DUIComponent.AddSprite(gameObject,atlas1,"white bg",10);
		// The sprite stays hidden and serves only as a measuring unit: the backdrop is 3 of its
		// widths by 6.5 of its heights.
		sprite.gameObject.SetActive(false);
		Vector2 mask = new Vector2(sprite.transform.localScale.x*3.0f,sprite.transform.localScale.y*6.5f) ;
		size2 = new Vector2(sprite.transform.localScale.x*2.8f,sprite.transform.localScale.y) ;
		size3 = new Vector2(sprite.transform.localScale.x*2.6f,sprite.transform.localScale.y) ;
		GameObject bmask = DUIComponent.AddButton(gameObject,atlas1,"white bg","white bg",null,string.Empty,10,mask) ;
		bmask.GetComponent<UIImageButton>().target.color = Color.black ;
		// The backdrop is a button only for its sizing; disabling its collider stops it from
		// taking clicks.
		bmask.GetComponent<Collider>().enabled = false ;
		
		// The list takes the backdrop's full width and 95% of its height, and is pinned 0.025
		// below the backdrop's top.
		vLayout = DUIComponent.CreateScrollableLayout(gameObject,DUILayout.Layout.Vertical,new Vector2(mask.x,mask.y*0.95f),0.0f);
		vLayout.UpdateChildrenPosition();
		vLayout.transform.parent = bmask.transform;
		DUIPosition.RelativePosition(vLayout.gameObject,bmask,DUIPosition.Position.Top,0.025f,0.0f);
		 //=============================
		
		string[] names = { "CLOSE" } ;
		DUILayout layoutB = DUIComponent.CreateLayout(gameObject,DUILayout.Layout.Horizontal) ;
		
		for(int i=0; i < names.Length ; i++) {
			
			GameObject bbutton = DUIComponent.AddButton(gameObject,atlas1,"button brown","button grey",gameObject,"OnButtonPressed",10);
		
			UIButtonMessage button = bbutton.GetComponent<UIButtonMessage>();
			// userData carries the array index that OnButtonPressed switches on, so CLOSE is 0.
			button.userData = i ;
			
			UILabel label = DUIComponent.AddLabel(gameObject,font1,names[i],GameTextStyles.MAIN_BUTTON,11) ;
			label.transform.parent = bbutton.transform ;
			DUIPosition.RelativePosition(label,button,DUIPosition.Position.FromCenter);
			
			layoutB.AddChild(bbutton);
			
			DUIAnimation.ScaleFromTo(bbutton,1.0f,Vector3.zero,Vector3.one,Easing.Bounce.easeOut,UITweener.Style.Once,0.1f);
			// The tween starts from zero, and setting the scale to zero here makes the button
			// begin at that size rather than at full size.
			bbutton.transform.localScale = Vector3.zero ;
		}
		layoutB.UpdateChildrenPosition();
		
		DUILayout layout = DUIComponent.CreateLayout(gameObject
						,DUILayout.Layout.Vertical);
		layout.AddChild(bmask);
		layout.AddChild(layoutB);
		layout.UpdateChildrenPosition();
		
		{
			// animate select
			Vector3 from = new Vector3(0.7f,0.7f,1.0f) ;
			Vector3 to = Vector3.one ;
			DUIAnimation.ScaleFromTo(bmask,0.5f,from,to,Easing.Bounce.easeOut,UITweener.Style.Once,0.1f);
		}
		
		LoaderAnimation.Show(gameObject,10,bmask);
		bmask.transform.localScale = Vector3.zero ;	
		
		// FillData runs asynchronously; if the panel is destroyed by then, it only hides the loader.
		FB.API("/"+FB.AppId+"/scores",Facebook.HttpMethod.GET,FillData);
	}
	
	void OnButtonPressed(GameObject sender) {
		int index = (int)sender.GetComponent<UIButtonMessage>().userData ;
		switch(index) {
		case 0 :
			Destroy(gameObject);
			break ;		
		}	
	}
	
	void FillData(FBResult result) {
		
		LoaderAnimation.Hide();		
		if(this == null || !string.IsNullOrEmpty(result.Error)) {
			return ;
		}		

		// Expects a JSON object whose data array holds entries with user.id, user.name and score.
		// A missing key or a value of another type throws inside the loop, so the rows added
		// before it never get the final layout pass.
		var dict = MiniJsonExtensions.DictionaryFromJson(result.Text);
		if(dict.ContainsKey("data")) {
			List<object> datas = (List<object>)dict["data"] ;
			for(int i=0 ; i < datas.Count ; i++) {
				Dictionary<string,object> data = (Dictionary<string,object>)datas[i];
				Dictionary<string,object> user = (Dictionary<string,object>)data["user"] ;
				
				string id = user["id"].ToString() ;
				string name = user["name"].ToString() ;
				string score = data["score"].ToString() ;
				
				GameObject bbutton = DUIComponent.AddButton(gameObject,atlas1,"white bg","white bg",null,string.Empty,10,size2);
				UIButtonMessage button = bbutton.GetComponent<UIButtonMessage>();
				
				UILabel label = DUIComponent.AddLabel(gameObject,font1,name,GameTextStyles.MAIN_BLACK,11) ;
				UILabel labelScore = DUIComponent.AddLabel(gameObject,font1,score,GameTextStyles.MAIN_BLACK,11) ;
				// The score label is right-pivoted and the label layout is capped at size3, which
				// places the name at the left of the row and the score at the right.
				labelScore.pivot = UIWidget.Pivot.Right ;
								
				DUILayout layoutLabel = DUIComponent.CreateLayout(gameObject,DUILayout.Layout.Horizontal);
				layoutLabel.maxSize = size3 ;
				layoutLabel.AddChild(label);
				layoutLabel.AddChild(labelScore);
				layoutLabel.UpdateChildrenPosition();
				layoutLabel.transform.parent = bbutton.transform ;
				DUIPosition.RelativePosition(layoutLabel,button,DUIPosition.Position.FromCenter);
				
				vLayout.AddChild(bbutton);
				bbutton.transform.localScale = Vector3.one ;
			}
			
			// Rows are added in response order, and positions are recomputed once after the loop
			// rather than for each row.
			vLayout.UpdateChildrenPosition();
		}	
	}
}
