/*
 * Shows the pause panel and freezes the game until the player makes a choice. CreateUI builds one
 * instance, and ShowUI lays out RESUME (userData 0) and MAINMENU (userData 1) over a black card.
 * Start then sets the Pause state and stops time. Both choices restore Time.timeScale to 1 before
 * leaving, because a zero scale would otherwise persist into play or the next scene.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {

	public static PauseUI instance = null;
	public UIAtlas atlas1;
	public UIFont font1;
	void Start () {
		GameState.state = GameState.States.Pause;
		Time.timeScale = 0;
	}
	void OnDestroy(){
		instance = null;
	}
	public static PauseUI CreateUI () {
		if (instance == null) {
			GameObject obj = UIObjectInstantiator.CreateObject("Prefabs/UI/Pause");
			instance = obj.GetComponent<PauseUI> ();
			instance.ShowUI();
		}
		
		return instance;
	}
	
	public void ShowUI(){
		UISprite shine = DUIComponent.AddSprite (gameObject, atlas1, "shine");
		DUIAnimation.ScaleFromTo (shine, 0.5f, new Vector3 (Screen.height*0.9f, Screen.height*0.9f, 1), new Vector3 (Screen.height, Screen.height, 1), Easing.Exponential.easeOut);

		// This hidden sprite is used only to measure the white background, so the card and button
		// sizes can be scaled from it.
		UISprite shadow = DUIComponent.AddSprite (gameObject, atlas1, "white bg");
		shadow.gameObject.SetActive (false);

		Vector2 size = new Vector2 (shadow.transform.localScale.x * 1.3f,
		                            shadow.transform.localScale.y * 4);
	 
		Vector2 size2 = new Vector2 (shadow.transform.localScale.x * 1.1f, shadow.transform.localScale.y);

		GameObject bg = DUIComponent.AddButton (gameObject, atlas1, "white bg", "white bg", null, string.Empty, 0, size);
		bg.GetComponent<UIImageButton> ().target.color = Color.black;
		// The card's collider is off, so the card itself takes no taps.
		bg.GetComponent<Collider> ().enabled = false;

		DUILayout l = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Vertical, 0);

		string[] textOnButton = {"RESUME", "MAINMENU"};

		for (int i = 0; i < 2; i ++){
			GameObject btn1 = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed", 0, size2);
			UIButtonMessage but1 = btn1.GetComponent<UIButtonMessage> ();
			but1.userData = i;
			UILabel label = DUIComponent.AddLabel (gameObject, font1, textOnButton[i], GameTextStyles.MAIN_BUTTON);
			label.transform.parent = btn1.transform;
			label.transform.localPosition = Vector3.zero;
			l.AddChild (btn1);
		}
		
		l.UpdateChildrenPosition ();
		l.transform.parent = bg.transform;
		l.transform.localPosition = Vector3.zero;
		
		// The card grows from 0.8 to full size over half a second; zeroing the scale hides it
		// until the tween takes over.
		DUIAnimation.ScaleFromTo (bg, 0.5f, new Vector3 (0.8f, 0.8f, 1), Vector3.one, Easing.Exponential.easeOut);
		bg.transform.localScale = Vector3.zero;

	}
	
	void OnButtonPressed (GameObject sender) {
		int index = ((int)sender.GetComponent<UIButtonMessage> ().userData);
		if (index == 0) {
			Time.timeScale = 1;
			GameState.state = GameState.States.Play;
			HudUI.instance.ButtonVisibility(true);
			Destroy (gameObject);
		} else {
			Time.timeScale = 1;
			// The HUD object is destroyed explicitly before the Menu scene loads.
			Destroy (HudUI.instance.gameObject);
			Application.LoadLevel("Menu");
			Destroy (gameObject);
		}

	}
	
}
