/*
 * Shows a scrollable credits panel whose text is downloaded from url when the panel opens. ShowUI
 * builds a full-screen shine, a black content box holding a scrollable vertical layout, and a
 * Close button, then shows a loader over the box and starts FetchData. FetchData waits for the
 * request and passes either the response text or a fixed error message to FillData. FillData hides
 * the loader and adds one label per line to the scrollable layout. Close destroys the panel, and
 * OnDestroy clears the singleton.
 */
using UnityEngine;
using System.Collections;

public class CreditsUI : MonoBehaviour {
	
	public static CreditsUI instance;
	
	public UIAtlas atlas1;
	public UIFont font1;
	public string url = "https://docs.google.com/document/export?format=txt&id=YOUR_DOCUMENT_ID&token=YOUR_ACCESS_TOKEN";
	
	private DUILayout vLayout;
	/// <summary>
	/// Sizes derived in ShowUI from the hidden grid sprite; FillData uses size2.x as each label's
	/// wrap width.
	/// </summary>
	private Vector2 size2, size3;

	// Use this for initialization
	void Start () {
	}
	
	void OnDestroy () {
		instance = null;
	}
	
	public static CreditsUI CreateUI () {
		if (instance == null) {
			// Add this panel to Root;
			GameObject container = UIObjectInstantiator.CreateObject("Prefabs/UI/Credits");
			// Shifts the panel 10 units along negative z from where the prefab is created.
			container.transform.localPosition -= Vector3.forward * 10;
			instance = container.GetComponent<CreditsUI>();
			instance.ShowUI();
		}
		return instance;	
	}
	
	public void ShowUI () {
		// Add a shine at back

		GameObject back = DUIComponent.AddButton(gameObject, atlas1, "shine", "shine", null, string.Empty, 9);
		// The shine is a button with no receiver; its collider centre is moved 2 units along z.
		back.GetComponent<BoxCollider>().center += Vector3.forward * 2;
		DUIAnimation.ScaleFromTo(back, 1.0f, 
		                         new Vector3(Screen.height * 0.9f, Screen.height * 0.9f, 1), 
		                         new Vector3(UIRoot.width, UIRoot.width, 1), 
		                         Easing.Exponential.easeOut,
		                         UITweener.Style.Once,
		                         0.1f);
		// Add grid layout in back

		UISprite backGrid = DUIComponent.AddSprite (gameObject, atlas1, "white bg", 10);
		// Never shown; this sprite only supplies the unit scale for the sizes below, e.g. the box
		// is 3 sprite widths by 6.5 sprite heights.
		backGrid.gameObject.SetActive(false);
		
		Vector2 size = new Vector2(backGrid.transform.localScale.x * 3f, backGrid.transform.localScale.y * 6.5f);
		size2 = new Vector2(backGrid.transform.localScale.x * 2.8f, backGrid.transform.localScale.y);
		size3 = new Vector2(backGrid.transform.localScale.x * 2.6f, backGrid.transform.localScale.y);
		
		GameObject container = DUIComponent.AddButton(gameObject, atlas1, "white bg", "white bg", null, string.Empty, 10, size);
		container.GetComponent<UIImageButton>().target.color = Color.black;
		// With the collider off, the black box itself reacts to no touches.
		container.GetComponent<Collider>().enabled = false;
		
		// The scroll area is the box's width and 95% of its height; it is laid out while empty and
		// filled later by FillData.
		vLayout = DUIComponent.CreateScrollableLayout(gameObject, DUILayout.Layout.Vertical, new Vector2(size.x, size.y * 0.95f), 0);
		vLayout.UpdateChildrenPosition();
		vLayout.transform.parent = container.transform;
		
		// Pinned to the top of the box with a 0.025 offset.
		DUIPosition.RelativePosition(vLayout.gameObject, container, DUIPosition.Position.Top, 0.025f, 0);

		// MENU PANEL
		string[] strings = new string[] {"CLOSE"};
		DUILayout hLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal);
		for (int i = 0; i < strings.Length; i++) {
			GameObject button = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed", 10);
			UIButtonMessage message = button.GetComponent<UIButtonMessage>();
			// userData 0 is the only case OnButtonPressed handles, and it closes the panel.
			message.userData = i;
			
			UILabel label = DUIComponent.AddLabel(gameObject, font1, strings[i], GameTextStyles.MAIN_BUTTON, 11);
			label.transform.parent = button.transform;
			
			DUIPosition.RelativePosition(label, message, DUIPosition.Position.FromCenter, 0.0f, 0.0f);
			
			hLayout.AddChild(button);
			
			// Animate it: bounce in from zero
			DUIAnimation.ScaleFromTo(button, 1.0f, Vector3.zero, Vector3.one, Easing.Bounce.easeOut, UITweener.Style.Once, 0.1f);
			button.transform.localScale = Vector3.zero;
		}
		
		hLayout.UpdateChildrenPosition();
		
		// Layout for Body - Buttons

		DUILayout vLayout2 = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Vertical);
		
		vLayout2.AddChild(container);
		vLayout2.AddChild(hLayout);
		
		vLayout2.UpdateChildrenPosition();
		
		// Animate it: bounce in for body
		DUIAnimation.ScaleFromTo(container, 0.5f, new Vector3(0.7f, 0.7f, 1), Vector3.one, Easing.Bounce.easeOut, UITweener.Style.Once, 0.1f);
		
		// Show Loader

		
		LoaderAnimation.Show(gameObject, 10, container);
		// Hidden at zero scale; the bounce tween queued above grows it from 0.7 to full size after
		// its 0.1 s delay.
		container.transform.localScale = Vector3.zero;
		
		StartCoroutine(FetchData());
	}
	
	void OnButtonPressed (GameObject sender) {
		int index = (int)sender.GetComponent<UIButtonMessage>().userData;
		
		switch (index) {
		case 0:
			Destroy(gameObject);
			break;
		}
			
	}
	
	IEnumerator FetchData () {
		WWW www = new WWW (url);
		// The coroutine pauses here until the download finishes or fails.
		yield return www;
		
		// An empty error means the request succeeded.
		if (string.IsNullOrEmpty(www.error)) {
			Debug.Log ("Data: " + www.text);
			
			FillData (www.text);
		} else {
			Debug.Log ("Error: " + www.error);
			
			// The fallback has two lines, so FillData shows it as two labels.
			FillData("Network Error\nPlease check your internet connection");
		}
	}
	
	void FillData (string data) {
		LoaderAnimation.Hide();
		
		// One label per '\n'-separated piece; empty pieces, such as blank lines in the text, still
		// get a label.
		string[] strings = data.Split (new char[]{'\n'});
		
		for (int i = 0; i < strings.Length; i ++) {
			UILabel label = DUIComponent.AddLabel(gameObject, font1, strings[i], GameTextStyles.MAIN_DESCRIPTION, 11);
			label.lineWidth = (int)size2.x;
			label.pivot = UIWidget.Pivot.Top;
			
			Vector3 scale = label.transform.localScale;
			vLayout.AddChild (label);
			// Scale is read before AddChild and written back after, so each label keeps the scale
			// it was created with.
			label.transform.localScale = scale;
		}
		
		
		// Positions are recomputed once, after all lines have been added.
		vLayout.UpdateChildrenPosition();
	}
}
