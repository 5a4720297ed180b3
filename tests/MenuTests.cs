/*
 * Drives the menu scene through the GameTest harness. Each test seeds PlayerPrefs or static game
 * state, starts the menu, taps buttons by label and checks the visible text in Screen, the static
 * Global, ServerTime and FB fields, and values read back from the save file. State has to be set
 * before StartMenu or StartGame, because the screens read it as they open. The helpers add four
 * things: tapping the front-most of several same-named buttons, reading saved ints back from file,
 * reading the numeric light counter, and polling while a background fetch completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : GameTest
{
	// Taps the last button of that name (a later card, or the popup in front), then runs a second.
	static void TapLast(string name)
	{
		// Last throws if no button has that name, so a missing popup fails here instead of
		// silently tapping nothing.
		Buttons(name).Last().SendMessage("OnClick");
		Run(1);
	}

	// A saved int, as a new process would read it back from the file.
	int Saved(string key)
	{
		StandIn.SetFolders(Path.Combine(AppContext.BaseDirectory, "Resources"), folder, folder);
		// -1 is returned for a key never written, which keeps it apart from a saved 0 such as the
		// spent lights in Job05.
		return PlayerPrefs.GetInt(key, -1);
	}

	// The number of the light counter.
	static int Counter()
	{
		// Single throws unless exactly one non-empty all-digit string is on screen; prices like
		// "1,000" contain a comma and so never compete with the counter.
		return int.Parse(Screen.Single(s => s.Length > 0 && s.All(char.IsDigit)));
	}

	// Runs frames until done, for up to 10 s of real time (a WWW fetch runs in the background).
	static void RunUntil(Func<bool> done)
	{
		// 200 passes of a 50 ms sleep make the 10 s, while each pass also advances 0.1 s of game
		// time; the loop ends quietly on timeout, so the caller's assertion reports the failure.
		for (int i = 0; i < 200 && !done(); i++)
		{
			Run(0.1f);
			System.Threading.Thread.Sleep(50);
		}
	}

	[Fact]
	public void Job02_MainMenuPlaysMusicShowsBarsAndOpensEachScreen()
	{
		string log = Output(() => { StartMenu(); Run(1); });
		Assert.Contains("MobilecoreAndroid: ShowStickee", log);
		Assert.Contains("GameNewsFeed.ShowFeed", log);
		Assert.True(AudioController.instance.background.isPlaying);
		Assert.Equal(0, Counter());
		// Sprite buttons appear in Screen as their name in brackets, while Tap takes the bare name
		// (compare the Tap calls in Job08).
		foreach (string icon in new[] { "[rateapp]", "[leaderboard fb]", "[leaderboard g+]", "[sound on]", "[credits]", "[FB button]" })
			Assert.Contains(icon, Screen);
		Tap("PLAY");
		Assert.Contains("Level 1 / Collect 10 lights.", Screen);
		Tap("CLOSE");
		Tap("CHARACTER");
		Assert.Contains("SWORDSMAN", Screen);
		Tap("CANCEL");
		Tap("STORE");
		Assert.Contains("$0.99", Screen);
		// The store replaces the main menu rather than covering it, so PLAY is gone until CLOSE.
		Assert.DoesNotContain("PLAY", Screen);
		Tap("CLOSE");
		Tap("FREE LIGHTS");
		Assert.Contains("INVITE FRIENDS", Screen);
	}

	[Fact]
	public void Job03_DailyBonusShowsAtOnceCollectsAndCloses()
	{
		// A server answer that is not a date leaves the time unknown.
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "time.txt"), "not a date");
		// Today acts as a sentinel: the wait ends as soon as the component writes any other value,
		// even after a failed parse.
		ServerTime.serverTime = DateTime.Today;
		new GameObject("ServerTime").AddComponent<ServerTime>().url = new Uri(Path.Combine(folder, "time.txt")).AbsoluteUri;
		RunUntil(() => ServerTime.serverTime != DateTime.Today);
		Assert.False(ServerTime.hasTime);
		ServerTime.serverTime = DateTime.Today;
		ServerTime.hasTime = true;
		// With FTP unset IsBonus stays false (see the daily-bonus test below), so it is set for
		// the bonus to show on the first menu.
		PlayerPrefs.SetInt("FTP", 1);
		StartMenu();
		Assert.Contains("Day 1 Bonus", Screen);
		Assert.Contains("Day 2 Bonus", Screen);
		Assert.DoesNotContain("PLAY", Screen);
		Tap("COLLECT");
		Assert.Equal(10, Global.lightCount);
		Assert.Empty(Buttons("COLLECT"));
		// DBD moves on to 2, the next day's card, after day 1's 10 lights are collected.
		Assert.Equal(new[] { 10, 2 }, new[] { Saved("Lights"), Saved("DBD") });
		Tap("CLOSE");
		Assert.Contains("PLAY", Screen);
		Assert.DoesNotContain("Day 1 Bonus", Screen);
	}

	[Fact]
	public void Job04_LevelCardsUnlockUpToSavedLevelAndPlayStartsTheLevel()
	{
		// Level 3 unlocks levels 1 to 3: all five cards show a PLAY label, but only the three
		// unlocked ones are buttons.
		PlayerPrefs.SetInt("Level", 3);
		StartMenu();
		Tap("PLAY");
		Assert.Contains("Level 1 / Collect 10 lights.", Screen);
		Assert.Contains("Level 5 / Make a score of 3000 in 90 seconds.", Screen);
		for (int i = 1; i <= 5; i++)
			Assert.Contains("Reward: " + 10 * i, Screen);
		Assert.Equal(5, Screen.Count(s => s == "PLAY"));
		Assert.Equal(3, Buttons("PLAY").Count);
		Tap("CLOSE");
		// CLOSE dismissed the cards, so PLAY reopens them before the second card's button (index
		// 1, level 2) is clicked.
		Tap("PLAY");
		Buttons("PLAY")[1].SendMessage("OnClick");
		Run(1);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, LevelController.currentLevel);
		Assert.Contains("Level 2 / Avoid 3 enemies without killing any.", Screen);
	}

	[Fact]
	public void Job05_CharacterBuyPaysOwnsSelectsElseOpensStoreThatReturnsHere()
	{
		// 1000 is exactly the first character's price, so the purchase leaves 0 lights.
		PlayerPrefs.SetInt("Lights", 1000);
		StartMenu();
		Tap("CHARACTER");
		Assert.Contains("SELECTED", Screen);
		Tap("arrow right");
		Assert.Contains("FIRE MAGE", Screen);
		Tap("BUY");
		Assert.Contains("PLAY", Screen);
		// The first entry is already 1: the first character is owned without buying.
		Assert.Equal(new[] { 1, 1 }, Global.purchasedCharacters.Take(2));
		Assert.Equal("Prefabs/Characters/Character1", Global.currentCharacter);
		Assert.Equal(new[] { 0, 1, 1 }, new[] { Saved("Lights"), Saved("CP1"), Saved("CI") });
		Tap("CHARACTER");
		Assert.Contains("FIRE MAGE", Screen);
		Assert.Contains("SELECTED", Screen);
		Tap("arrow left");
		Assert.Contains("SELECT", Screen);
		Tap("arrow right");
		Tap("arrow right");
		// From the first character two right arrows reach the third, whose 10,000 price cannot be
		// paid with 0 lights, so BUY opens the store.
		Tap("BUY");
		Assert.Contains("$0.99", Screen);
		Assert.DoesNotContain("ARCHER", Screen);
		Tap("CLOSE");
		// After the store closes, the character screen returns on the selected FIRE MAGE, not on
		// the character whose BUY opened the store.
		Assert.Contains("FIRE MAGE", Screen);
		Assert.Equal(new[] { 0, 0 }, new[] { Global.lightCount, Global.purchasedCharacters[2] });
	}

	[Fact]
	public void Job06_StoreShowsPacksUnpaidPopupAndCloseRunsCallback()
	{
		StartMenu();
		Tap("STORE");
		foreach (string text in new[] { "$0.99", "$4.99", "$9.99", "1,000", "10,000", "50,000" })
			Assert.Contains(text, Screen);
		Tap("$4.99");
		Assert.Contains("Products not available at the moment.", Screen);
		// The popup's CLOSE is the last button of that name; the store's own CLOSE is tapped next.
		TapLast("CLOSE");
		Assert.DoesNotContain("Products not available at the moment.", Screen);
		Tap("CLOSE");
		Assert.Contains("PLAY", Screen);
		Assert.Equal(0, Global.lightCount);
	}

	[Fact]
	public void Job06_PaidPurchaseAddsThePacksLights()
	{
		OnePF.OpenIAB.SetBillingForTest(true, true);
		StartMenu();
		Tap("STORE");
		Tap("$4.99");
		Assert.DoesNotContain("Products not available at the moment.", Screen);
		// The $4.99 pack is the second of three and gives 10,000, matching the order of prices and
		// amounts checked in the store test.
		Assert.Equal(10000, Global.lightCount);
		Assert.Equal(10000, Saved("Lights"));
	}

	[Fact]
	public void Job07_FreeLightsForInvitedFriendsAndFinishedVideos()
	{
		FB.friends = new List<string> { "11", "12" };
		StartMenu();
		Tap("FREE LIGHTS");
		// Without a login the first tap only logs in; lights arrive on the second tap: 2 friends ×
		// 20 = 40.
		Tap("INVITE FRIENDS");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(0, Global.lightCount);
		Tap("INVITE FRIENDS");
		Assert.Equal(40, Global.lightCount);
		Assert.Equal(40, Saved("Lights"));
		Assert.Equal("[\"11\",\"12\"]", PlayerPrefs.GetString("fblist"));
		Tap("WATCH VIDEOS");
		Assert.Contains("Video not available at the moment.", Screen);
		TapLast("CLOSE");
		Advertisement.SetVideoReadyForTest(true);
		Tap("WATCH VIDEOS");
		// A finished video adds 20, taking 40 to 60.
		Assert.Equal(60, Global.lightCount);
		Assert.Equal(60, Saved("Lights"));
	}

	[Fact]
	public void Job08_SocialBarRateLeaderboardsSoundCreditsAndPage()
	{
		// Reporting a score first gives the Google leaderboard something to log when it opens.
		Social.ReportScore(500, "board", ok => { });
		StartMenu();
		string log = Output(() => { Tap("rateapp"); Tap("FB button"); Tap("leaderboard g+"); });
		Assert.Contains("OpenURL: market://details?id=", log);
		Assert.Contains("OpenURL: https://www.facebook.com/", log);
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("Leaderboard board: 500", log);
		Tap("leaderboard fb");
		Assert.True(FB.IsLoggedIn);
		Assert.Contains("CLOSE", Screen);
		Tap("CLOSE");
		Tap("sound on");
		Assert.False(AudioController.IsMusic || AudioController.IsSound);
		Assert.True(AudioController.instance.background.mute);
		Assert.Contains("[sound off]", Screen);
		// The default 1 makes this pass only if 0 was actually written.
		Assert.Equal(0, PlayerPrefs.GetInt("IsMusic", 1));
		Tap("credits");
		RunUntil(() => Screen.Contains("CREDITS"));
		Assert.Contains("CREDITS", Screen);
	}

	[Fact]
	public void Job09_CreditsShowTheDocumentOrANetworkError()
	{
		StartMenu();
		Tap("credits");
		RunUntil(() => Screen.Contains("CREDITS"));
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Credits.txt")))
			Assert.Contains(line, Screen);
		Tap("CLOSE");
		Assert.DoesNotContain("CREDITS", Screen);
		((GameObject)Resources.Load("Prefabs/UI/Credits", typeof(GameObject))).GetComponent<CreditsUI>().url = new Uri(Path.Combine(folder, "missing.txt")).AbsoluteUri;
		// The url was changed on the prefab loaded from Resources, so the credits screen built
		// from it now fetches a file that does not exist.
		Tap("credits");
		RunUntil(() => Screen.Contains("Network Error"));
		Assert.Contains("Network Error", Screen);
		Assert.Contains("Please check your internet connection", Screen);
	}

	[Fact]
	public void Job10_FacebookLeaderboardShowsARowPerScore()
	{
		string id = FB.userId, name = FB.userName;
		FB.Login();
		foreach (string[] p in new[] { new[] { "1", "Ann", "300" }, new[] { "2", "Bob", "1234" } })
		{
			FB.userId = p[0];
			FB.userName = p[1];
			FB.API("/me/scores", Facebook.HttpMethod.POST, null, new Dictionary<string, string> { { "score", p[2] } });
		}
		// Restoring the user afterwards keeps the menu's own login unchanged by the two posted
		// scores.
		FB.userId = id;
		FB.userName = name;
		StartMenu();
		Tap("leaderboard fb");
		List<string> screen = Screen;
		// Rows are ordered by score descending, each as name then score: Bob's 1234 before Ann's
		// 300.
		Assert.Equal(new[] { "Bob", "1234", "Ann", "300" }, screen.Skip(screen.IndexOf("Bob")).Take(4));
	}

	[Fact]
	public void Job11_LightCounterCountsUpAndDownToTheLights()
	{
		StartMenu();
		Assert.Equal(0, Counter());
		Global.lightCount = 50;
		Run(1);
		// The counter animates: one second in it sits strictly between the old and new values, and
		// by 2.5 s it has arrived.
		Assert.InRange(Counter(), 1, 49);
		Run(1.5f);
		Assert.Equal(50, Counter());
		Global.lightCount = 20;
		Run(1);
		Assert.InRange(Counter(), 21, 49);
		Run(1.5f);
		Assert.Equal(20, Counter());
	}

	static int Depth(string text)
	{
		// Single throws unless exactly one label carries that text.
		return UnityEngine.Object.FindObjectsOfType<UILabel>().Single(l => l.text == text).depth;
	}

	[Fact]
	public void Job25_PopupButtonsRunActionsAndLaterPopupsStackInFront()
	{
		StartMenu();
		int yes = 0, keep = 0;
		// The false on KEEP keeps the popup open after its action runs, while YES runs its action
		// and closes it.
		PopupUI first = PopupUI.CreateUI("Sure?", new[] { new ButtonStat("YES", () => yes++), new ButtonStat("KEEP", () => keep++, false) });
		Run(1);
		Tap("KEEP");
		Assert.Equal(1, keep);
		Assert.Contains("Sure?", Screen);
		float z = PopupUI.CreateUI("Later").transform.localPosition.z;
		Run(1);
		// A later popup gets a smaller z and a higher label depth, which places it in front of the
		// earlier one.
		Assert.True(z < first.transform.localPosition.z);
		Assert.True(Depth("Later") > Depth("Sure?"));
		Tap("CLOSE");
		Assert.DoesNotContain("Later", Screen);
		// A popup opened after that one closed takes its place in the stack again.
		Assert.Equal(z, PopupUI.CreateUI("Again").transform.localPosition.z);
		Run(1);
		Tap("CLOSE");
		Tap("YES");
		Assert.Equal(1, yes);
		Assert.DoesNotContain("Sure?", Screen);
		Assert.Contains("PLAY", Screen);
	}

	[Fact]
	public void CharacterSelectionEndsHideTheirArrowAndEachShowsItsPrice()
	{
		StartMenu();
		Tap("CHARACTER");
		// Five characters: four right arrows go from SWORDSMAN to DRAGON RIDER, and each end hides
		// the arrow that would go past it.
		Assert.DoesNotContain("[arrow left]", Screen);
		Assert.Contains("[arrow right]", Screen);
		foreach (string price in new[] { "1,000", "10,000", "20,000", "50,000" })
		{
			Tap("arrow right");
			Assert.Contains(price, Screen);
		}
		Assert.Contains("DRAGON RIDER", Screen);
		Assert.DoesNotContain("[arrow right]", Screen);
		Assert.Contains("[arrow left]", Screen);
		for (int i = 0; i < 4; i++)
			Tap("arrow left");
		Assert.Contains("SWORDSMAN", Screen);
		Assert.DoesNotContain("[arrow left]", Screen);
		Assert.Contains("[arrow right]", Screen);
		// The owned first character shows no price.
		Assert.DoesNotContain("1,000", Screen);
	}

	static void NewSession()
	{
		// Clearing the private static flag makes IsBonus act as on a fresh launch; within one
		// session a second call returns false.
		typeof(DailyBonusUI).GetField("bonusDelivered", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	[Fact]
	public void DailyBonusFirstTimeAtOnceThenOnlyAfterAFullDay()
	{
		StartGame();
		DateTime today = DateTime.Today;
		ServerTime.serverTime = today;
		ServerTime.hasTime = true;
		// FTP is unset here, so even with a known time there is no bonus.
		Assert.False(DailyBonusUI.IsBonus());
		PlayerPrefs.SetInt("FTP", 1);
		ServerTime.hasTime = false;
		Assert.False(DailyBonusUI.IsBonus());
		ServerTime.hasTime = true;
		Assert.True(DailyBonusUI.IsBonus());
		// LDD stores the server time as DateTime.ToString, and the later cases compare against
		// values written the same way.
		Assert.Equal(today.ToString(), PlayerPrefs.GetString("LDD"));
		Assert.False(DailyBonusUI.IsBonus());
		NewSession();
		Assert.False(DailyBonusUI.IsBonus());
		// 23 hours earlier is not a full day, so no bonus; exactly one day earlier grants it and
		// moves LDD to today.
		PlayerPrefs.SetString("LDD", today.AddHours(-23).ToString());
		NewSession();
		Assert.False(DailyBonusUI.IsBonus());
		PlayerPrefs.SetString("LDD", today.AddDays(-1).ToString());
		NewSession();
		Assert.True(DailyBonusUI.IsBonus());
		Assert.Equal(today.ToString(), PlayerPrefs.GetString("LDD"));
	}

	[Fact]
	public void FreeLightsCreditEachFriendOnceAcrossResults()
	{
		// Being logged in beforehand lets the first tap credit at once; the duplicate "11" counts
		// once, so 2 × 20 = 40.
		FB.friends = new List<string> { "11", "11", "12" };
		FB.Login();
		StartMenu();
		Tap("FREE LIGHTS");
		Tap("INVITE FRIENDS");
		Assert.Equal(40, Global.lightCount);
		FB.friends.Add("13");
		Tap("INVITE FRIENDS");
		// Only the new friend 13 is credited (+20); the third tap finds no new friend, and fblist
		// keeps each id once.
		Assert.Equal(60, Global.lightCount);
		Tap("INVITE FRIENDS");
		Assert.Equal(60, Global.lightCount);
		Assert.Equal("[\"11\",\"12\",\"13\"]", PlayerPrefs.GetString("fblist"));
	}

	[Fact]
	public void LayoutSpreadsToAPresetSizeElsePacksItsChildren()
	{
		// Label sizes depend on the game styles, so they are created before any label is added.
		GameTextStyles.CreateGameStyles();
		GameObject parent = new GameObject("test");
		float[] wanted = { 400, 100 };
		foreach (float width in wanted)
		{
			DUILayout row = DUIComponent.CreateLayout(parent, DUILayout.Layout.Horizontal, 10);
			UILabel name = DUIComponent.AddLabel(parent, null, "Name", GameTextStyles.MAIN_DESCRIPTION);
			UILabel value = DUIComponent.AddLabel(parent, null, "123", GameTextStyles.MAIN_NUMBER);
			value.pivot = UIWidget.Pivot.Right;
			row.AddChild(name);
			row.AddChild(value);
			row.maxSize = new Vector2(width, 50);
			row.UpdateChildrenPosition();
			// Name is 4 x 20 = 80 wide, 123 is 3 x 25 = 75: packed with the spacing, 165.
			float along = Math.Max(width, 165);
			// Name is centred, so its left edge is x - 40; value is right-pivoted, so its x is its
			// right edge.
			Assert.Equal(-along / 2, name.transform.localPosition.x - 40, 3);
			Assert.Equal(along / 2, value.transform.localPosition.x, 3);
			Assert.Equal(new Vector2(along, 50), row.maxSize);
		}
	}

	[Fact]
	public void PositionPlacesAgainstScreenEdgesWithOffsets()
	{
		float w = UIRoot.width, h = UIRoot.height;
		UISprite s = DUIComponent.AddSprite(new GameObject("test"), null, "box", 0, new Vector2(100, 40));
		// Offsets are fractions of the screen: Top sits the 40-high sprite against the top edge,
		// then moves it down by 10% of the height.
		s.RelativePosition(null, DUIPosition.Position.Top, 0.1f);
		Assert.Equal(new Vector3(0, (h - 40) / 2 - 0.1f * h, 0), s.transform.position);
		s.RelativePosition(null, DUIPosition.Position.BottomRight, 0.05f, 0.05f);
		Assert.Equal(new Vector3((w - 100) / 2 - 0.05f * w, -(h - 40) / 2 + 0.05f * h, 0), s.transform.position);
		// A negative offset moves the sprite past the edge, here 1% of the width further left.
		s.RelativePosition(null, DUIPosition.Position.Left, 0, -0.01f);
		Assert.Equal(new Vector3(-(w - 100) / 2 - 0.01f * w, 0, 0), s.transform.position);
		// For FromCenter the first value moves down by a fraction of the height and the second
		// moves right by a fraction of the width.
		s.RelativePosition(null, DUIPosition.Position.FromCenter, 0.1f, 0.2f);
		Assert.Equal(new Vector3(0.2f * w, -0.1f * h, 0), s.transform.position);
	}
}
