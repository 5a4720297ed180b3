/*
 * Runs the main menu screen and routes its four buttons to the other menus. Start decides whether
 * the menu appears at all: it hands off to an open instructions panel or yields to a pending daily
 * bonus before showing the buttons, the social menu and ads. CreateUI keeps one instance, which
 * OnDestroy clears. Each button opens its target and then destroys the menu, and the store gets a
 * callback that rebuilds it.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public static MainMenu instance;
	public UIAtlas atlas1;
	public UIFont font1;
	void Start () {
		AudioController.BackgroundMusic ();
		AudioController.BackgroundMusicVolume (0.5f);
		// While instructions are on screen, the menu only unlocks their tap and removes itself;
		// the instructions panel calls CreateUI again when it is dismissed.
		if (InstructionsUI.instance != null) {
			InstructionsUI.instance.EnableTap ();
			Destroy (gameObject);
			return;
		}
		BorderUI.CreateUI ();
		// When a daily bonus is pending, the menu removes itself after the border has been created
		// and shows nothing else.
		if (DailyBonusUI.IsBonus ()) {
						Destroy (gameObject);
						return;
				}
		ShowUI ();
		SocialMenuUI.CreateUI ();
		GameState.state = GameState.States.Menu;
		DAdController.ShowStickee ();
		// The news feed is shown half a second after the menu is built.
		Invoke ("DelayedCall", 0.5f);
	}
	void DelayedCall(){
		GameNewsFeed.ShowFeed ();
	}
	void OnDestroy (){
		instance = null;
	}
	
	public static MainMenu CreateUI () {
		if (instance == null) {
			instance = UIObjectInstantiator.CreateObject ("Prefabs/UI/MainMenu").GetComponent<MainMenu> ();
		}
		
		return instance;
	}
	
	void ShowUI(){
		UISprite shine = DUIComponent.AddSprite (gameObject, atlas1, "shine");
		DUIAnimation.ScaleFromTo (shine, 1, new Vector3 (Screen.height*0.9f, Screen.height*0.9f, 1), new Vector3 (Screen.height, Screen.height, 1), Easing.Exponential.easeOut);

		string[] textOnBtn = {"PLAY", "CHARACTER", "STORE", "FREE LIGHTS"};
		
		DUILayout l = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Vertical, 0);
		for (int i = 0; i < 4; i ++){
			GameObject btn1 = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed");
			UIButtonMessage but1 = btn1.GetComponent<UIButtonMessage> ();
			but1.userData = i;
			UILabel label = DUIComponent.AddLabel (gameObject, font1, textOnBtn[i], GameTextStyles.MAIN_BUTTON);
			label.transform.parent = btn1.transform;
			DUIPosition.RelativePosition (label, but1, DUIPosition.Position.FromCenter);
			l.AddChild (btn1);

			// Each button starts its bounce 0.1 s after the one above it: 0.1, 0.2, 0.3 and 0.4 s.
			DUIAnimation.ScaleFromTo (btn1, 1, Vector3.zero, Vector3.one, Easing.Bounce.easeOut, UITweener.Style.Once, (i + 1) * 0.1f);
			btn1.transform.localScale = Vector3.zero;
			
		}
		
		
		l.UpdateChildrenPosition ();
		
		UISprite character = DUIComponent.AddSprite (gameObject, atlas1, "character bg");
		// Both axes use the x scale, so the frame becomes a square at 70% of its width.
		character.transform.localScale = new Vector3 (character.transform.localScale.x * 0.7f, character.transform.localScale.x * 0.7f, 1);

		GameObject con = NGUITools.AddChild (gameObject);
		con.transform.parent = character.transform;
		con.transform.localPosition = Vector3.zero;

		UISprite charIcon = DUIComponent.AddSprite (gameObject, atlas1, "char" + Global.currentCharacterIndex);

		charIcon.transform.localScale = character.transform.localScale;
		charIcon.transform.parent = con.transform;
		charIcon.transform.localPosition = Vector3.zero;

		DUILayout l2 = DUIComponent.CreateLayout (gameObject, DUILayout.Layout.Vertical, character.transform.localScale.y * 0.3f);

		l2.AddChild (character);
		l2.AddChild (l);
		l2.UpdateChildrenPosition ();
		DUIAnimation.ScaleFrom (character, 0.5f, new Vector3 (0, 0, 1), Easing.Exponential.easeOut);
		
	}

	void OnButtonPressed (GameObject sender) {
		switch ((int)sender.GetComponent<UIButtonMessage> ().userData) {
		case 0:
			LevelSelectionUI.CreateUI ();
			Destroy(gameObject);
			break;
		case 1:
			CharacterSelectionUI.CreateUI ();
			Destroy (gameObject);
			break;
		case 2:
			// The store receives a callback that rebuilds the main menu, because this menu is
			// destroyed right after.
			InAppPurchaseUI.CreateUI (delegate() {
				CreateUI();
			});
			Destroy (gameObject);
			break;
		case 3:
			FreeLightUI.CreateUI();
			Destroy(gameObject);
			break;
		default:
			break;
		}
	}
	
}
