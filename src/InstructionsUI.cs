/*
 * Shows a full-screen instructions panel that can only be dismissed once the main menu allows it.
 * Start stores the component in the static instance and builds the panel. The button is created
 * with an empty message name, so taps do nothing at first. MainMenu.Start sees the instance, calls
 * EnableTap and destroys itself. EnableTap reveals the continue label and routes taps to
 * OnButtonPressed, which clears instance, builds the main menu and destroys the panel.
 */
using UnityEngine;

public class InstructionsUI : MonoBehaviour {
	public static InstructionsUI instance;
	public UIAtlas atlas1;
	public UIFont font1;
	public UIFont font2;
	UILabel taptocontinue;
	GameObject button;
	string inst = "- Tap To Jump.\n"+
				  "- Double Tap to Double Jump.\n"+
				  "- Use power button to activate spirit mode.\n" +
	              "- You can use spirit mode unlimited times.\n"+
				  "- Each character has different time duration for spirit mode.\n"+
				  "- You are immortal in spirit mode.\n" +
				  "- Use spirit mode to kill shadow monsters.";	
	void Start () {
		instance = this;
		CreateUI ();
	}
	void CreateUI(){
		button = DUIComponent.AddButton (gameObject, atlas1, "white bg", "white bg", gameObject, string.Empty, 0, new Vector2 (UIRoot.width, UIRoot.height));
		button.GetComponent<UIImageButton> ().target.color = Color.black;
		button.GetComponent<UIImageButton> ().target.type = UISprite.Type.Tiled;
		UILabel title = DUIComponent.AddLabel (gameObject, font1, "INSTRUCTIONS", GameTextStyles.MAIN_DESCRIPTION);
		taptocontinue = DUIComponent.AddLabel (gameObject, font1, "TAP TO CONTINUE", GameTextStyles.MAIN_DESCRIPTION);
		UILabel instructions = DUIComponent.AddLabel (gameObject, font2, inst, GameTextStyles.MAIN_DESCRIPTION);
		instructions.pivot = UIWidget.Pivot.TopLeft;
		instructions.lineWidth = (int)(UIRoot.width * 0.95f);
		DUILayout l2 = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Horizontal, 10f);
		for (int i = 0; i < 5; i ++){
			l2.AddChild (DUIComponent.AddSprite (gameObject, atlas1, "char" + i));
		}
		l2. UpdateChildrenPosition ();	
		// Gives the instructions text whatever height is left after six title heights and the
		// character row, e.g. 640 - 6*30 - 100 = 360.
		instructions.lineHeight = (int)(UIRoot.height - 6*title.transform.localScale.y - l2.maxSize.y);	
		// Items are spaced by one title height.
		DUILayout l = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Vertical, (int)title.transform.localScale.y);
		l.AddChild (title);
		l.AddChild (instructions);
		l.AddChild (l2);
		l.AddChild (taptocontinue);
		l.UpdateChildrenPosition ();
		l.transform.parent = button.transform;
		taptocontinue.gameObject.SetActive (false);
	}
	public void EnableTap(){
		taptocontinue.gameObject.SetActive (true);
		button.GetComponent<UIButtonMessage> ().functionName = "OnButtonPressed";
	}
	
	/// <summary>
	/// instance is cleared before MainMenu.CreateUI, so the new menu's Start builds itself instead
	/// of handing control back here.
	/// </summary>
	void OnButtonPressed(GameObject sender){
		instance = null;
		MainMenu.CreateUI ();
		Destroy (gameObject);
	}

}
