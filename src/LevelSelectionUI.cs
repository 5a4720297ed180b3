/*
 * Builds the level picker: a close button and a horizontal scroll with one card per level, each
 * showing its message, its reward and a PLAY button. CreateUI keeps a single instance, and
 * OnDestroy clears it so the next call builds afresh. Every button sends OnButtonPressed with its
 * userData. A value of 0 returns to the main menu, and any other value is the level number to
 * load. PLAY buttons for levels beyond the saved progress are disabled.
 */
using UnityEngine;

public class LevelSelectionUI : MonoBehaviour {

	public static LevelSelectionUI instance = null;

	public UIAtlas atlas1;
	public UIFont font1;
	public UIFont font2;

	void Start () {
	
	}
	void OnDestroy(){
		instance = null;
	}
		
	/// <summary>
	/// Returns the existing picker if one is open; only a null instance loads the prefab and runs
	/// ShowUI.
	/// </summary>
	public static LevelSelectionUI CreateUI(){
		if (instance == null) {
			GameObject obj = UIObjectInstantiator.CreateObject("Prefabs/UI/LevelSelection");
			instance = obj.GetComponent<LevelSelectionUI> ();
			instance.ShowUI();
		}
		return instance;
	}

	public void ShowUI() {
		UISprite shine = DUIComponent.AddSprite (gameObject, atlas1, "shine");
		shine.transform.localPosition += Vector3.forward * 1;
		DUIAnimation.ScaleFromTo (shine, 1, new Vector3 (Screen.height*0.9f, Screen.height*0.9f, 1), new Vector3 (Screen.height, Screen.height, 1), Easing.Exponential.easeOut);

		GameObject btn1 = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed");
		UIButtonMessage but1 = btn1.GetComponent<UIButtonMessage> ();
		but1.userData = 0;
		UILabel label = DUIComponent.AddLabel (gameObject, font1, "CLOSE", GameTextStyles.MAIN_BUTTON);
		label.transform.parent = btn1.transform;
		DUIPosition.RelativePosition (label, but1, DUIPosition.Position.FromCenter);
		DUIAnimation.ScaleFromTo (btn1, 1, Vector3.zero, Vector3.one, Easing.Bounce.easeOut);
		btn1.transform.localScale = Vector3.zero;
  		// Reads unlocked progress, defaulting to 1 so that level 1's button is enabled when
  		// nothing is saved.
  		LevelController.currentLevel = PlayerPrefs.GetInt ("Level", 1);

		// Card and PLAY button sizes come from the brown button sprite's scale: cards are 1.3
		// widths wide and 4 heights tall, PLAY buttons 1.1 widths wide and one height tall.
		Vector2 size = new Vector2 (btn1.GetComponent<UIImageButton> ().target.transform.localScale.x * 1.3f,
		                            btn1.GetComponent<UIImageButton> ().target.transform.localScale.y * 4);

		Vector2 size2 = new Vector2 (btn1.GetComponent<UIImageButton> ().target.transform.localScale.x * 1.1f,
		                             btn1.GetComponent<UIImageButton> ().target.transform.localScale.y);

		// The scroll view is three cards wide.
		DUILayout scrollL = DUIComponent.CreateScrollableLayout (gameObject, DUILayout.Layout.Horizontal, new Vector2 (size.x * 3f, size.y), 0f);
		for (int i = 0; i < LevelController.MaxLevels; i ++) {
			GameObject level = DUIComponent.AddButton (gameObject, atlas1, "white bg", "white bg", null, string.Empty, 0, size);
			level.GetComponent<UIImageButton> ().target.color = Color.black;
			// Disabling the card's collider leaves the PLAY button as the card's only tap target.
			level.GetComponent<BoxCollider> ().enabled = false;
			UILabel lLabel = DUIComponent.AddLabel (gameObject, font2, "Level " + (i + 1) + "\n" + LevelController.LevelMessage (i), GameTextStyles.MAIN_DESCRIPTION);
			lLabel.lineWidth = (int)(size.x*0.95f);
			lLabel.pivot = UIWidget.Pivot.Top;
			lLabel.transform.parent = level.transform;
			DUIPosition.RelativePosition (lLabel.gameObject, level, DUIPosition.Position.Top, 0.05f);

			UISprite light = DUIComponent.AddSprite (gameObject, atlas1, "light");
			UILabel lLabel2 = DUIComponent.AddLabel (gameObject, font2, "Reward: " + LevelController.LevelReward (i), GameTextStyles.MAIN_DESCRIPTION);
			
			DUILayout lRewardl = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Horizontal, -light.transform.localScale.x * 0);
			lRewardl.AddChild (lLabel2);
			lRewardl.AddChild (light);
			lRewardl.UpdateChildrenPosition ();
			lRewardl.transform.parent = level.transform;
			DUIPosition.RelativePosition (lRewardl.gameObject, level, DUIPosition.Position.FromCenter, 0.1f);

			GameObject btn = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed", 0, size2);
			UIButtonMessage but = btn.GetComponent<UIButtonMessage> ();
			but.userData = i + 1;
			btn.transform.parent = level.transform;
			DUIPosition.RelativePosition (btn, level, DUIPosition.Position.Bottom, 0.03f);
			// Index i is level i+1, so with currentLevel 3 the buttons for levels 1 to 3 stay
			// enabled and those from level 4 onward are disabled.
			if (i >= LevelController.currentLevel) {
				btn.GetComponent<UIImageButton> ().isEnabled = false;
			}
			
			UILabel llabel = DUIComponent.AddLabel (gameObject, font1, "PLAY", GameTextStyles.MAIN_BUTTON);
			llabel.transform.parent = btn.transform;
			DUIPosition.RelativePosition (llabel, but, DUIPosition.Position.FromCenter);

			scrollL.AddChild (level);
			
			DUIAnimation.ScaleFromTo (level, 1, Vector3.zero, Vector3.one, Easing.Bounce.easeOut);
			// Scale is zeroed after the bounce is started, so the card shows nothing before the
			// tween grows it.
			level.transform.localScale = Vector3.zero;
		}		
		scrollL.UpdateChildrenPosition ();
		DUILayout l = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Vertical, btn1.GetComponent<UIImageButton> ().target.transform.localScale.y * 0.5f);
		l.AddChild (scrollL);
		l.AddChild (btn1);
		l.UpdateChildrenPosition ();
		// Scrolls to the card for the highest unlocked level, clamped to 1..MaxLevels-2. With 10
		// levels, currentLevel 1 gives item 1 and currentLevel 10 gives item 8.
		scrollL.GetComponent<DUIScrollLayout>().ScrollToItem(Mathf.Clamp(LevelController.currentLevel-1,1,LevelController.MaxLevels-2));

	}
	void OnButtonPressed(GameObject sender) {
		int i = (int)sender.GetComponent<UIButtonMessage> ().userData;
		if (i == 0) {
			MainMenu.CreateUI ();
			Destroy(gameObject);
		} else {
			// From here currentLevel holds the chosen level rather than the unlocked count. The
			// social menu and border are removed before Scene1 loads.
			LevelController.currentLevel = i;
			Destroy(SocialMenuUI.instance.gameObject);
			BorderUI.instance.DestroyBorder();
			Application.LoadLevel("Scene1");
			Destroy (gameObject);
		}
	}


}
