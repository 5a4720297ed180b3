using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The start of every test: a fresh engine stand-in with the host's scenes, a temporary
// persistentDataPath, the plug-in stand-ins as on a new device, and the game's statics as at launch.
public abstract class GameTest : IDisposable
{
	static readonly int port = StartServer();
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	static int StartServer()
	{
		int free = Program.FreePort();
		GameServer.Server.Start(free);
		return free;
	}

	protected GameTest()
	{
		StandIn.Reset();
		StandIn.SetFolders(Path.Combine(AppContext.BaseDirectory, "Resources"), folder, folder);
		FB.Reset();
		OnePF.OpenIAB.Reset();
		UnityEngine.Advertisements.Advertisement.SetVideoReadyForTest(false);
		GameState.state = GameState.States.Menu;
		LevelController.currentLevel = 1;
		ReviveUI.lightsForRevive = 1;
		ServerTime.hasTime = false;
		AudioController.IsMusic = AudioController.IsSound = true;
		typeof(DailyBonusUI).GetField("bonusDelivered", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Scenes.Register(port);
	}

	public virtual void Dispose()
	{
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
		Assert.Empty(StandIn.errors);
	}

	// Runs frames of 1/30 s.
	protected static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 30); i++)
			StandIn.Frame(1f / 30);
	}

	// Taps a button by its label (or icon) through the host's lookup, then runs a second.
	protected static void Tap(string name)
	{
		Assert.True(Scenes.Tap(name), "no active button " + name);
		Run(1);
	}

	protected static List<string> Screen { get { return Scenes.Screen(); } }

	// The program's start: the splash, whose loader opens the Menu scene after a second.
	protected static void StartGame()
	{
		Application.LoadLevel("Splash");
		Run(2);
	}

	// The Menu scene, past the instructions: the main menu.
	protected static void StartMenu()
	{
		StartGame();
		Tap("TAP TO CONTINUE");
	}

	// A level of the game scene, unlocked and started from its card of the level selection.
	protected static void StartLevel(int level)
	{
		PlayerPrefs.SetInt("Level", Math.Max(level, PlayerPrefs.GetInt("Level", 1)));
		StartMenu();
		PlayLevel(level);
	}

	// From the main menu: PLAY, then the level's card's PLAY.
	protected static void PlayLevel(int level)
	{
		Tap("PLAY");
		Buttons("PLAY")[level - 1].SendMessage("OnClick");
		Run(0.5f);
	}

	// The active, enabled buttons of that name, in the order Scenes.Tap finds them.
	protected static List<UIButtonMessage> Buttons(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<UIButtonMessage>().Where(b => b.GetComponent<Collider>().enabled && Scenes.ButtonNames(b).Contains(name)).ToList();
	}

	// What the game prints while the action runs.
	protected static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter text = new StringWriter();
		Console.SetOut(text);
		try { action(); } finally { Console.SetOut(old); }
		return text.ToString();
	}
}
