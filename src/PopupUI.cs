/*
 * Shows stacked modal popups, each with a message and a row of configurable buttons. ButtonStat
 * describes one button: its label, an optional action, and whether the popup closes when the
 * button is pressed. PopupUI.CreateUI builds a new popup on every call and pushes each one further
 * in depth, using a static count that OnDestroy decrements. OnButtonPressed uses each button's
 * userData as an index into the stored ButtonStat array.
 */
using UnityEngine;

public class ButtonStat {

	public string name;
	public bool destroyOnClick;
	public System.Action action;
	public ButtonStat(string name, System.Action action, bool destroyOnClick) {
		this.name = name;
		this.action = action;
		this.destroyOnClick = destroyOnClick;
	}

	/// <summary>
	/// Without the flag, a button closes its popup on click.
	/// </summary>
	public ButtonStat(string name, System.Action action) : this(name, action, true) {

	}

	/// <summary>
	/// A button given only a name has no action and just closes the popup.
	/// </summary>
	public ButtonStat(string name) : this(name, null) {

	}
}

public class PopupUI : MonoBehaviour {

	public static PopupUI instance = null;
	static int popupCount = 0;
	public UIAtlas atlas1;
	public UIFont font1;
	int depth = 15;
	DUILayout vLayout;
	Vector2 size2;
	ButtonStat[] buttons;

	void Start () {
	
	}
	
	void OnDestroy () {
		instance = null;
		popupCount --;
	}

	/// <summary>
	/// Unlike the other screens, there is no single-instance check, and instance is set to the
	/// newest popup. Each open popup adds 5 to the base depth of 15, so with two already open the
	/// third gets 25 and is offset by 25 along z.
	/// </summary>
	public static PopupUI CreateUI(string message, ButtonStat[] buttons = null){
		GameObject obj = UIObjectInstantiator.CreateObject ("Prefabs/UI/Popup");

		instance = obj.GetComponent<PopupUI> ();
		instance.depth += popupCount * 5 ;

		popupCount ++;
		obj.transform.localPosition -= Vector3.forward * instance.depth;
		// Passing no buttons gives a single CLOSE button with no action.
		if (buttons == null) {
			buttons = new ButtonStat[]{new ButtonStat("CLOSE")};
		}
    
        instance.ShowUI (message, buttons);
		
		return instance;
	}
	
	public void ShowUI(string message, ButtonStat[] buttons){
        this.buttons = buttons;
		// A full-screen button with no target sits behind the card, with its collider moved 2 back
		// along z.
		GameObject backdrop = DUIComponent.AddButton (gameObject, atlas1, "shine", "shine",null, string.Empty, depth);
		backdrop.GetComponent<BoxCollider> ().center += Vector3.forward * 2;
		DUIAnimation.ScaleFromTo (backdrop, 0.5f, new Vector3 (Screen.height*0.9f, Screen.height*0.9f, 1), new Vector3 (UIRoot.width, UIRoot.width, 1), Easing.Exponential.easeOut);
		
		UISprite shadow = DUIComponent.AddSprite (gameObject, atlas1, "white bg", depth + 1);
		shadow.gameObject.SetActive (false);
		
		Vector2 size = new Vector2 (shadow.transform.localScale.x * 2.5f,
		                            shadow.transform.localScale.y * 4);
		
		size2 = new Vector2 (shadow.transform.localScale.x * 2.4f, shadow.transform.localScale.y);
		
		GameObject bg = DUIComponent.AddButton (gameObject, atlas1, "white bg", "white bg", null, string.Empty, depth + 1, size);
		bg.GetComponent<UIImageButton> ().target.color = Color.black;
		bg.GetComponent<Collider> ().enabled = false;

		vLayout = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Vertical, 0);
		// Labels sit at depth + 2, one above the card and buttons, which sit one above the
		// backdrop.
		UILabel messageLabel = DUIComponent.AddLabel(gameObject, font1, message, GameTextStyles.MAIN_DESCRIPTION, depth + 2);
		messageLabel.lineWidth = (int)(size2.x);
		vLayout.AddChild (messageLabel);
		vLayout.UpdateChildrenPosition ();
		vLayout.transform.parent = bg.transform;
		DUIPosition.RelativePosition (vLayout.gameObject, bg, DUIPosition.Position.Center);
		
		DUILayout l = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Horizontal, 0);
		
		for (int i = 0; i < buttons.Length; i ++){
			GameObject btn1 = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed", depth + 1);
			UIButtonMessage but1 = btn1.GetComponent<UIButtonMessage> ();
			// userData is the button's index into the buttons array stored above.
			but1.userData = i;
			UILabel label = DUIComponent.AddLabel (gameObject, font1, buttons[i].name, GameTextStyles.MAIN_BUTTON, depth + 2);
			label.transform.parent = btn1.transform;
			DUIPosition.RelativePosition (label, but1, DUIPosition.Position.FromCenter);
			l.AddChild (btn1);
			
			DUIAnimation.ScaleFromTo (btn1, 1, Vector3.zero, Vector3.one, Easing.Bounce.easeOut);
			btn1.transform.localScale = Vector3.zero;
		}
		
		l.UpdateChildrenPosition ();
		DUILayout l2 = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Vertical, 0);
		l2.AddChild (bg);
		l2.AddChild (l);
		l2.UpdateChildrenPosition ();
		
		DUIAnimation.ScaleFromTo (bg, 0.5f, new Vector3 (0.7f, 0.7f, 1), Vector3.one, Easing.Exponential.easeOut);
		bg.transform.localScale = Vector3.zero;
	}
	
	void OnButtonPressed (GameObject sender) {
        int t = (int)sender.GetComponent<UIButtonMessage>().userData;
        // The action runs before the popup is destroyed, so an action that opens another popup
        // does so while this one still counts toward popupCount.
        if (buttons[t].action != null) {
            buttons[t].action();
        }
        if (buttons[t].destroyOnClick) {
            Destroy(gameObject);
        }
		
	}
}
