/*
 * Decides once per run whether to show a daily light bonus and, if so, shows up to three day
 * cards: the previous day marked collected, today with an active Collect button, and the next day
 * disabled. IsBonus gates the panel on known server time, a stored "FTP" flag and a saved
 * last-delivery timestamp, and CreateUI builds the panel once. The PlayerPrefs day counter "DBD"
 * picks which days and rewards the cards show. Collecting adds the reward to Global.lightCount,
 * saves it and advances "DBD".
 */
using UnityEngine;
using System;

public class DailyBonusUI : MonoBehaviour {
	
	/// <summary>
	/// Static and never reset here, so IsBonus gets past its first check at most once per run.
	/// </summary>
	private static bool bonusDelivered = false;
	
	public static DailyBonusUI instance = null;
	
	public UIAtlas atlas1;
	public UIFont font1;
	public UIFont font2;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnDestroy () {
		instance = null;
	}
	
	public static bool IsBonus () {
		// No bonus before server time is known or while the "FTP" pref is 0.
		if (bonusDelivered || !ServerTime.hasTime || PlayerPrefs.GetInt("FTP", 0) == 0) {
			return false;
		}
		
		// Check for date
		
		bonusDelivered = true;
		
		// "LDD" holds the time the last bonus was shown, as the server time's default string.
		string str = PlayerPrefs.GetString("LDD", string.Empty);
		if (string.IsNullOrEmpty(str)) {
			// Play the game for the first time
			PlayerPrefs.SetString("LDD", ServerTime.serverTime.ToString());
		} else {
			// Check difference
			DateTime dt;
			// If parsing fails, dt is left as DateTime.MinValue, so the span is huge and the bonus
			// is shown.
			DateTime.TryParse(str, out dt);
			
			TimeSpan span = ServerTime.serverTime.Subtract(dt);
			
			// Daily Bonus is awarded once at least a full day has passed
			
			Debug.Log("Days: " + span.Days);
			
			// Days counts whole days only: stored 10:00 and now 09:59 the next day gives 0 and no
			// bonus, while 10:00 gives 1.
			if (span.Days < 1) {
				return false;
			}
			
			// The timestamp moves to now only when a bonus is shown.
			PlayerPrefs.SetString("LDD", ServerTime.serverTime.ToString());
		}
		
		// Reached on first play as well, so the panel also opens then.
		CreateUI();
		
		return true;
	}
	
	public static DailyBonusUI CreateUI () {
		if (instance == null) {
			// Add this panel to Root;
			GameObject container = UIObjectInstantiator.CreateObject("Prefabs/UI/DailyBonus");
			instance = container.GetComponent<DailyBonusUI>();
			instance.ShowUI();
		}
		return instance;	
	}
	
	public void ShowUI () {
		UISprite shine = DUIComponent.AddSprite(gameObject, atlas1, "shine", 0);
		shine.transform.localPosition += Vector3.forward * 1.0f;
		
		DUIAnimation.ScaleFromTo(shine, 1.0f, new Vector3(Screen.height * 0.9f, Screen.height * 0.9f, 1),
		                         new Vector3(Screen.height, Screen.height, 1),
		                         Easing.Exponential.easeOut,
		                         UITweener.Style.Once,
		                         0.1f);	
		// CLOSE
		GameObject closeButton = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed");
		UIButtonMessage message = closeButton.GetComponent<UIButtonMessage>();
		// userData 0 marks Close; collect buttons carry their reward instead, which for today's
		// card is day × 10.
		message.userData = 0;
		
		UILabel label = DUIComponent.AddLabel(gameObject, font1, "CLOSE", GameTextStyles.MAIN_BUTTON, 1);
		label.transform.parent = closeButton.transform;
		
		DUIPosition.RelativePosition(label, message, DUIPosition.Position.FromCenter, 0.0f, 0.0f);
		
		// Animate it: bounce in from zero
		DUIAnimation.ScaleFromTo(closeButton, 1.0f, Vector3.zero, Vector3.one, Easing.Bounce.easeOut, UITweener.Style.Once, 0.1f);
		// Hidden at zero scale until its bounce tween starts after 0.1 s.
		closeButton.transform.localScale = Vector3.zero;
		
		// REWARDS
		
		int day = PlayerPrefs.GetInt("DBD", 1);
		
		// Cards are 1.3 close-button widths by 4 heights; collect buttons below are 1.1 widths by
		// one height.
		Vector2 holderSize = new Vector2(closeButton.GetComponent<UIImageButton>().target.transform.localScale.x * 1.3f, 
		                                 closeButton.GetComponent<UIImageButton>().target.transform.localScale.y * 4.0f);
		
		Vector2 collectSize = new Vector2(closeButton.GetComponent<UIImageButton>().target.transform.localScale.x * 1.1f, 
		                                  closeButton.GetComponent<UIImageButton>().target.transform.localScale.y);
		
		DUILayout hLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal);
		for (int i = 0; i < 3; i ++) {
			// On day 1 the previous-day card would be day 0, so it is skipped and only two cards
			// are shown.
			if (day == 1 && i == 0)
				continue;
			
			GameObject holder = DUIComponent.AddButton (gameObject, atlas1, "white bg", "white bg", null, string.Empty, 0, holderSize);
			holder.GetComponent<UIImageButton>().target.color = Color.black;
			holder.GetComponent<BoxCollider>().enabled = false;
			
			// Cards show days day-1, day and day+1; with "DBD" at 3 that is Day 2, Day 3 and Day
			// 4, with rewards of 20, 30 and 40.
			UILabel title = DUIComponent.AddLabel(gameObject, font2, "Day " + (day - 1 + i) + " Bonus", GameTextStyles.MAIN_DESCRIPTION, 1);
			title.lineWidth = (int)(holderSize.x * 0.95f);
			title.pivot = UIWidget.Pivot.Top;
			title.transform.parent = holder.transform;
			
			DUIPosition.RelativePosition(title.gameObject, holder, DUIPosition.Position.Top, 0.05f, 0);
			
			UISprite coin = DUIComponent.AddSprite(gameObject, atlas1, "light");
			UILabel reward = DUIComponent.AddLabel(gameObject, font2, "Reward: " + 10 * (day - 1 + i), GameTextStyles.MAIN_DESCRIPTION, 1);
			
			DUILayout rewardLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Horizontal, -coin.transform.localScale.x * 0);
			
			rewardLayout.AddChild(reward);
			rewardLayout.AddChild(coin);
			
			rewardLayout.UpdateChildrenPosition();
			
			rewardLayout.transform.parent = holder.transform;
			
			DUIPosition.RelativePosition(rewardLayout.gameObject, holder, DUIPosition.Position.FromCenter, 0.1f, 0);
			
			GameObject collectButton = DUIComponent.AddButton (gameObject, atlas1, "button brown", "button grey", gameObject, "OnButtonPressed", 0, collectSize);
			UIButtonMessage message2 = collectButton.GetComponent<UIButtonMessage>();
			// The reward travels as userData, so OnButtonPressed adds it without any other lookup.
			message2.userData = (day - 1 + i) * 10;
			
			collectButton.transform.parent = holder.transform;
			
			DUIPosition.RelativePosition(collectButton, holder, DUIPosition.Position.Bottom, 0.03f, 0);
			
			// Only the middle card, today's, can be collected; the others are disabled.
			if (i != 1) {
				collectButton.GetComponent<UIImageButton>().isEnabled = false;
			}
			
			// The previous day's card reads COLLECTED, while today's and the next day's read
			// COLLECT.
			UILabel label2 = DUIComponent.AddLabel(gameObject, font1, (i == 0) ? "COLLECTED" : "COLLECT", GameTextStyles.MAIN_BUTTON, 1);
			label2.transform.parent = collectButton.transform;
			
			DUIPosition.RelativePosition(label2, message2, DUIPosition.Position.FromCenter, 0.0f, 0.0f);
			
			hLayout.AddChild(holder);
			
			// Animate it: bounce in from zero
			DUIAnimation.ScaleFromTo(holder, 1.0f, Vector3.zero, Vector3.one, Easing.Bounce.easeOut, UITweener.Style.Once, 0.1f);
			holder.transform.localScale = Vector3.zero;
		}
		
		hLayout.UpdateChildrenPosition();
		
		DUILayout vLayout = DUIComponent.CreateLayout(gameObject, DUILayout.Layout.Vertical, closeButton.GetComponent<UIImageButton>().target.transform.localScale.y * 0.5f);
		
		vLayout.AddChild(hLayout);
		vLayout.AddChild(closeButton);
		
		vLayout.UpdateChildrenPosition();
	}
	
	void OnButtonPressed (GameObject sender) {
		int amount = (int)sender.GetComponent<UIButtonMessage>().userData;
		
		if (amount == 0) {
			// Close
			MainMenu.CreateUI();
			Destroy (gameObject);
			return;
		} else {
			// Collect
			PlayerPrefs.SetInt("DBD", PlayerPrefs.GetInt("DBD", 1) + 1);
			Global.lightCount += amount;
			Global.SaveLights();
			
			// Disabled after one collect, so this panel cannot add the same reward twice.
			sender.GetComponent<UIImageButton>().isEnabled = false;
			
			// Replaces the text of the first UILabel under the button, which is its label.
			UILabel message = sender.GetComponentInChildren<UILabel>();
			message.text = "COLLECTED";
		}
	}
}
