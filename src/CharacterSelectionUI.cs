/*
 * Shows a character picker with a title, the current character and its price, left and right
 * arrows, and Cancel and Select buttons, all built in ShowUI and bounced into view. The arrows
 * call MoveInDirection, which steps and clamps the index, refreshes the title, rebuilds the
 * character card through MakeCharacter and relabels the select button as BUY, SELECT or SELECTED.
 * OnButtonPressed then returns to the main menu, buys the shown character with lights, selects one
 * already owned, or opens the purchase popup. It writes the choice to PlayerPrefs and destroys
 * this panel.
 */
using UnityEngine;

public class CharacterSelectionUI : MonoBehaviour {
	
	public static CharacterSelectionUI instance;
	
	public UIAtlas atlas1;
	public UIFont font1;
	private GameObject leftarrow;
	private GameObject rightarrow;
	private UILabel title;
	private GameObject selectButton;
	private UILabel selectButtonLabel;
	/// <summary>
	/// Prices in lights, indexed by currentCharacter, which MoveInDirection keeps within
	/// Global.characters; entry 0 is free.
	/// </summary>
	private int[] costs = new int[]{0, 1000, 10000, 20000, 50000};
	/// <summary>
	/// Starts at 0, so the first MoveInDirection call, which passes Global.currentCharacterIndex as
	/// the step, lands directly on the saved character.
	/// </summary>
	private int currentCharacter;
	private GameObject charContainer;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public static CharacterSelectionUI CreateUI () {
		if (instance == null) {
			// Add this panel to Root;
			GameObject container = UIObjectInstantiator.CreateObject("Prefabs/UI/CharacterSelection");
			instance = container.GetComponent<CharacterSelectionUI>();
			instance.ShowUI();
		}
		return instance;	
	}
	
	void OnDestroy () {
		instance = null;
	}
	
	public void ShowUI () {
		UISprite shine = DUIComponent.AddSprite(gameObject, atlas1, "shine", 0);
		DUIAnimation.ScaleFromTo(shine, 1.0f, new Vector3(Screen.height * 0.9f, Screen.height * 0.9f, 1),
		                         new Vector3(Screen.height, Screen.height, 1),
		                         Easing.Exponential.easeOut,
		                         UITweener.Style.Once,
		                         0.1f);	
		
		// MENU PANEL
		string[] strings = new string[] {"CANCEL", "SELECT"};
		DUILayout hLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal);
		for (int i = 0; i < 2; i++) {
			GameObject button = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed");
			UIButtonMessage message = button.GetComponent<UIButtonMessage>();
			// userData 0 means Cancel and 1 means Select; OnButtonPressed branches on it.
			message.userData = i;
			
			UILabel label = DUIComponent.AddLabel(gameObject, font1, strings[i], GameTextStyles.MAIN_BUTTON, 1);
			label.transform.parent = button.transform;
			
			DUIPosition.RelativePosition(label, message, DUIPosition.Position.FromCenter, 0.0f, 0.0f);
			
			// The second button and its label are kept so MoveInDirection can relabel it and
			// enable or disable it.
			if (i == 1) {
				selectButton = button;
				selectButtonLabel = label;
			}
			
			hLayout.AddChild(button);
			
			// Animate it: bounce in from zero
			DUIAnimation.ScaleFromTo(button, 1.0f, Vector3.zero, Vector3.one, Easing.Bounce.easeOut, UITweener.Style.Once, (i + 1) * 0.1f);
			// Scale is set to zero after the tween is queued, so each button stays hidden until
			// its delay of (i + 1) × 0.1 s, 0.1 s then 0.2 s, has passed and it bounces in.
			button.transform.localScale = Vector3.zero;
		}
		
		hLayout.UpdateChildrenPosition();
		
		// BUILD BODY
		UISprite body = DUIComponent.AddSprite(gameObject, atlas1, "button grey", 0, new Vector2(hLayout.maxSize.x, hLayout.maxSize.y));
		body.color = Color.black;
		
		// Add holder
		GameObject titleHolder = NGUITools.AddChild(gameObject);
		titleHolder.transform.parent = body.transform;
		titleHolder.transform.localPosition = Vector3.zero;
		
		// Add title
		title = DUIComponent.AddLabel(gameObject, font1, Global.characterTitles[currentCharacter], GameTextStyles.MAIN_BUTTON, 3);
		title.transform.parent = titleHolder.transform;
		title.transform.localPosition = Vector3.zero;
		
		UISprite charHolder = DUIComponent.AddSprite(gameObject, atlas1, "character bg", 0);
		// Both axes use the sprite's x scale, giving a square 1.8 times the sprite's width.
		charHolder.transform.localScale = new Vector3(charHolder.transform.localScale.x * 1.8f, charHolder.transform.localScale.x * 1.8f, 1);
		// Fully transparent: the sprite only reserves space between the two arrows and parents
		// charContainer.
		charHolder.color = new Color(0, 0, 0, 0);
		
		// Add holder
		charContainer = NGUITools.AddChild(gameObject);
		charContainer.transform.parent = charHolder.transform;
		charContainer.transform.localPosition = Vector3.zero;
		
		leftarrow = DUIComponent.AddButton(gameObject, atlas1, "arrow left", "arrow left", gameObject, "OnArrowPressed");
		// The arrows' userData is the step MoveInDirection adds: -1 for left and +1 for right.
		leftarrow.GetComponent<UIButtonMessage>().userData = -1;
		
		rightarrow = DUIComponent.AddButton(gameObject, atlas1, "arrow right", "arrow right", gameObject, "OnArrowPressed");
		rightarrow.GetComponent<UIButtonMessage>().userData = 1;
		
		leftarrow.transform.localScale = rightarrow.transform.localScale = new Vector3(1, 2, 1);
		
		// Layout for arrows
		DUILayout arrowLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal);
		
		arrowLayout.AddChild(leftarrow);
		arrowLayout.AddChild(charHolder);
		arrowLayout.AddChild(rightarrow);
		
		arrowLayout.UpdateChildrenPosition();
		
		// Layout for Body - Title - Buttons
		DUILayout vLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Vertical, body.transform.localScale.y * 0.2f);
		
		vLayout.AddChild(body);
		vLayout.AddChild(arrowLayout);
		vLayout.AddChild(hLayout);
		
		vLayout.UpdateChildrenPosition();
		
		// Animate it: bounce in for body
		DUIAnimation.ScaleFrom(body, 1.0f, new Vector3(body.transform.localScale.x, 0, 1), Easing.Bounce.easeOut);
		
		// Make the character
		MoveInDirection(Global.currentCharacterIndex);
	}
	
	void OnButtonPressed (GameObject sender) {
		int i = (int)sender.GetComponent<UIButtonMessage>().userData;
		
		if (i == 0) {
			// CANCEL
			MainMenu.CreateUI();
			Destroy(gameObject);
		} else {
			// SELECT
			if (Global.purchasedCharacters[currentCharacter] == 0) {
				// Deducting, selecting and marking as owned are all saved before the single Save
				// below.
				if (Global.lightCount >= costs[currentCharacter]) {
					// purchase
					Global.lightCount -= costs[currentCharacter];
					PlayerPrefs.SetInt("Lights", Global.lightCount);
					// set
					Global.currentCharacter = Global.characters[currentCharacter];
					Global.currentCharacterIndex = currentCharacter;
					PlayerPrefs.SetInt("CI", Global.currentCharacterIndex);
					// mark it
					Global.purchasedCharacters[currentCharacter] = 1;
					// Owned flags are stored per index under a key ending in that index, so
					// character 2 uses "CP2".
					PlayerPrefs.SetInt("CP" + currentCharacter, 1);
					
					MainMenu.CreateUI();
				} else {
					// popup
					InAppPurchaseUI.CreateUI(delegate() {
						// Reopens the picker when the popup calls back; by then this panel has
						// been destroyed below and OnDestroy has cleared instance, so CreateUI
						// builds a fresh one.
						CreateUI();
					});
				}
			} else {
				// Already owned: only the selection changes and no lights are spent.
				Global.currentCharacter = Global.characters[currentCharacter];
				Global.currentCharacterIndex = currentCharacter;
				PlayerPrefs.SetInt("CI", Global.currentCharacterIndex);
				
				MainMenu.CreateUI();
			}
			
			// Reached on every Select path, including the popup one, so pressing Select always
			// closes this panel.
			PlayerPrefs.Save();
			Destroy(gameObject);
		}
	}
	
	void OnArrowPressed (GameObject sender) {
		int i = (int)sender.GetComponent<UIButtonMessage>().userData;
		MoveInDirection(i);
	}
	
	/// <summary>
	/// Adds dir to the index and clamps it to 0 .. Global.characters.Length - 1, hiding the arrow
	/// at that end. From index 0, a step of -1 gives -1, which is reset to 0 and hides the left
	/// arrow. Only an index strictly between the ends shows both arrows again.
	/// </summary>
	void MoveInDirection (int dir) {
		currentCharacter += dir;
		if (currentCharacter < 1) {
			currentCharacter = 0;
			leftarrow.SetActive(false);
		} else if (currentCharacter >= (Global.characters.Length - 1)) {
			currentCharacter = (Global.characters.Length - 1);
			rightarrow.SetActive(false);
		} else {
			leftarrow.SetActive(true);
			rightarrow.SetActive(true);
		} 
		
		title.text = Global.characterTitles[currentCharacter];
		MakeCharacter();
		
		// Update select button
		if (Global.purchasedCharacters[currentCharacter] == 0) {
			// Unowned characters always offer BUY, even when the player cannot afford them;
			// affordability is checked only when the button is pressed.
			selectButtonLabel.text = "BUY";
			selectButton.GetComponent<UIImageButton>().isEnabled = true;
		} else if (currentCharacter == Global.currentCharacterIndex) {
			// The equipped character gets a disabled button, so it cannot be selected again.
			selectButtonLabel.text = "SELECTED";
			selectButton.GetComponent<UIImageButton>().isEnabled = false;
		} else{
			selectButtonLabel.text = "SELECT";
			selectButton.GetComponent<UIImageButton>().isEnabled = true;
		}
	}
	
	void MakeCharacter () {
		// Only the first child is removed, which is the card from the previous call; Unity
		// completes the Destroy at the end of the frame.
		if (charContainer.transform.childCount > 0) {
			Destroy(charContainer.transform.GetChild(0).gameObject);
		}
		
		UISprite charBg = DUIComponent.AddSprite(gameObject, atlas1, "character bg", 0);
		// Square 1.4 times the sprite width, smaller than the 1.8 holder it sits in.
		charBg.transform.localScale = new Vector3(charBg.transform.localScale.x * 1.4f, charBg.transform.localScale.x * 1.4f, 1);
		
		GameObject holder = NGUITools.AddChild(gameObject);
		holder.transform.parent = charBg.transform;
		holder.transform.localPosition = Vector3.zero;
		
		// Sprite names follow the index, e.g. "char3" for index 3.
		UISprite character = DUIComponent.AddSprite(gameObject, atlas1, "char" + currentCharacter, 0);
		character.transform.localScale = charBg.transform.localScale;
		character.transform.parent = holder.transform;
		character.transform.localPosition = Vector3.zero;
		
		UISprite coin = DUIComponent.AddSprite(gameObject, atlas1, "light", 0);
		// "#,#" adds group separators, so 10000 shows as "10,000" where the culture uses commas; a
		// cost of 0 formats as an empty string.
		UILabel label = DUIComponent.AddLabel(gameObject, font1, string.Format("{0:#,#}", costs[currentCharacter]), GameTextStyles.MAIN_NUMBER, 1);
		
		DUILayout coinLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal, 0);
		
		coinLayout.AddChild(coin);
		coinLayout.AddChild(label);
		
		coinLayout.UpdateChildrenPosition();
		
		DUILayout vLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Vertical, 0);
		
		vLayout.AddChild(charBg);
		vLayout.AddChild(coinLayout);
		
		vLayout.UpdateChildrenPosition();
		
		vLayout.transform.parent = this.charContainer.transform;
		vLayout.transform.localPosition = Vector3.zero;
		
		// The card grows from 80% of its size over 0.5 s each time the character changes.
		DUIAnimation.ScaleFrom(vLayout.gameObject, 0.5f, vLayout.transform.localScale * 0.8f, Easing.Exponential.easeOut);
		
		// The price row is hidden for owned characters.
		if (Global.purchasedCharacters[currentCharacter] == 1) {
			coinLayout.gameObject.SetActive(false);
		}
	}
}
