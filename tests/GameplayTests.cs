using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
	readonly System.IO.TextWriter console = System.Console.Out;

	public override void Dispose()
	{
		System.Console.SetOut(console);
		base.Dispose();
	}

	static PlayerController P { get { return PlayerController.instance; } }

	// The contact the engine delivers when the player touches the ground.
	static void Land()
	{
		P.SendMessage("OnCollisionStay2D", new Collision2D());
	}

	// Taps the screen centre, down one frame, then up; true when the player jumped. The vertical
	// speed is cleared first, as gravity would have spent the last jump.
	static bool Jumped()
	{
		Rigidbody2D body = P.GetComponent<Rigidbody2D>();
		body.velocity = Vector2.zero;
		StandIn.Mouse(new Vector2(480, 320), true);
		Run(1f / 30);
		StandIn.Mouse(new Vector2(480, 320), false);
		Run(0.15f);
		return body.velocity.y > 0;
	}

	// Drops the player below the world; the revive offer comes a second later.
	static void Fall()
	{
		P.transform.position = new Vector3(P.transform.position.x, -6, 0);
		Run(1.5f);
	}

	// Collects n lights of the level's segments, delivering each contact.
	static void Collect(int n)
	{
		for (int i = 0; i < 40 && n > 0; i++, Run(0.5f))
			foreach (LightCollection light in Object.FindObjectsOfType<LightCollection>())
				if (n > 0 && light.GetComponent<Collider2D>().enabled)
				{
					P.SendMessage("OnTriggerEnter2D", light.GetComponent<Collider2D>());
					n--;
				}
	}

	// Waits for a live enemy: the newest one's collider.
	static Collider2D Enemy()
	{
		for (int i = 0; i < 100; i++, Run(0.1f))
		{
			Collider2D enemy = null;
			foreach (EnemyController e in Object.FindObjectsOfType<EnemyController>())
				if (e.GetComponent<Collider2D>().enabled)
					enemy = e.GetComponent<Collider2D>();
			if (enemy != null)
				return enemy;
		}
		return null;
	}

	// Touches a live enemy while attacking (the sword's spirit mode): it dies; answers how much
	// the darkness lifted.
	static float Kill()
	{
		Enemy();
		for (int i = 0; i < 50 && P.playerState != PlayerStates.Attacking; i++, Run(0.1f))
			Scenes.Tap("attack button");
		float dark = HudUI.instance.blackEffect.alpha;
		Collider2D enemy = Enemy();
		P.SendMessage("OnTriggerEnter2D", enemy);
		Assert.False(enemy.enabled);
		return dark - HudUI.instance.blackEffect.alpha;
	}

	static UISprite Ring()
	{
		foreach (UISprite s in Object.FindObjectsOfType<UISprite>())
			if (s.spriteName == "white circle")
				return s;
		return null;
	}

	// Ends the level as the pause menu's MAINMENU does (the HUD goes) and plays it again with
	// another character, as the character and level screens would.
	static void Play(int character)
	{
		Object.Destroy(HudUI.instance.gameObject);
		Global.currentCharacter = Global.characters[character];
		Application.LoadLevel("Scene1");
		Run(0.5f);
	}

	// The clone an attack launched: a root object named after the character's template.
	static Transform Shot(string name)
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.name == name && t.parent == null)
				return t;
		return null;
	}

	// The player's shown animations.
	static string Anim()
	{
		string names = "";
		for (int i = 0; i < P.transform.childCount; i++)
		{
			Transform t = P.transform.GetChild(i);
			if (t.gameObject.activeSelf && t.GetComponent<SpriteAnimator>() != null)
				names += t.name;
		}
		return names;
	}

	// Job 12: level 3 shows its goal and time panels and message; a tap jumps; the attack button
	// starts the spirit mode and its ring; a light counts; kills while attacking lift the darkness
	// and count; three kills within the time complete the level and unlock the next.
	[Fact]
	public void Job12_PlayingALevelToItsGoalInTime()
	{
		StartLevel(3);
		Assert.Contains("Enemy Killed", Screen);
		Assert.Contains("Time Left", Screen);
		Assert.Contains("Level 3 / Kill 3 enemies in 60 seconds.", Screen);
		Land();
		Assert.True(Jumped());
		// At 120 frames and 10 physics steps a second, Updates after the tap's come before the
		// physics step, which still lifts the player.
		Land();
		Rigidbody2D body = P.GetComponent<Rigidbody2D>();
		body.velocity = Vector2.zero;
		Time.fixedDeltaTime = 0.1f;
		StandIn.Mouse(new Vector2(480, 320), true);
		for (int i = 0; i < 15; i++)
			StandIn.Frame(1f / 120);
		StandIn.Mouse(new Vector2(480, 320), false);
		Time.fixedDeltaTime = 0.02f;
		Assert.True(body.velocity.y > 0);
		Tap("attack button");
		Assert.Equal(PlayerStates.Attacking, P.playerState);
		Assert.InRange(Ring().fillAmount, 0.5f, 0.8f);
		Assert.DoesNotContain("[attack button]", Screen);
		Collect(1);
		Assert.Equal(1, Global.lightCount);
		Assert.Equal(0.3f, Kill(), 3);
		Run(0.1f);
		Assert.Contains("1/3", Screen);
		Kill();
		Kill();
		Run(1.5f);
		Assert.Equal(4, PlayerPrefs.GetInt("Level"));
		Assert.Contains("Completed", Screen);
		Assert.DoesNotContain("[pause]", Screen);
	}

	// Job 13: the sword makes the player immortal, zooms in and speeds up for attackTime, then
	// all goes back and the attack button returns; fire is immortal for 2 s, and its button
	// returns 1 s later for a second attack; arrow, bomb and dragon launch a clone that flies on,
	// and their buttons return too.
	[Fact]
	public void Job13_CharacterAttacks()
	{
		StartLevel(1);
		Camera cam = SmoothFollow2D.instance.GetComponent<Camera>();
		Tap("attack button");
		Assert.True(P.immortality);
		Assert.True(cam.orthographicSize < 4.2f);
		Assert.True(P.GetComponent<Rigidbody2D>().velocity.x > 7);
		Run(2.5f);
		Assert.False(P.immortality);
		Assert.Equal(5f, P.maxSpeed);
		Assert.DoesNotContain("[attack button]", Screen);
		Run(1);
		Assert.Contains("[attack button]", Screen);
		Assert.True(cam.orthographicSize > 4.8f);
		Play(1);
		Tap("attack button");
		Assert.True(P.immortality);
		Run(1.5f);
		Assert.False(P.immortality);
		Assert.DoesNotContain("[attack button]", Screen);
		Run(1);
		Tap("attack button");
		Assert.True(P.immortality);
		string[] shots = { "Arrow", "Bomb", "Fire" };
		for (int i = 2; i < 5; i++)
		{
			Play(i);
			Tap("attack button");
			Transform shot = Shot(shots[i - 2]);
			Assert.True(shot != null, shots[i - 2] + " not launched as a root object");
			float x = shot.position.x;
			Run(0.3f);
			Assert.True(shot.position.x > x, shots[i - 2]);
			Run(1);
			Assert.Contains("[attack button]", Screen);
		}
	}

	// Job 14: the runnable spawner waits for its last enemy's death, the flying one only for its
	// birth; enemies walk left, attack near the player, count as avoided once passed, and die.
	[Fact]
	public void Job14_EnemiesSpawnWalkAttackAreAvoidedAndDie()
	{
		StartLevel(3);
		int runnable = 0, flying = 0;
		bool attacked = false, scaled = false;
		for (int i = 0; i < 120; i++)
		{
			Run(0.1f);
			int r = 0, f = 0;
			foreach (EnemyController e in Object.FindObjectsOfType<EnemyController>())
			{
				if (e.attack is EScaleAttack) f++; else r++;
				attacked |= e.attack.isPlaying;
				// A flying enemy's attack ends once its plane has grown.
				scaled |= e.attack is EScaleAttack && ((EScaleAttack)e.attack).plane.gameObject.activeSelf && !e.attack.isPlaying;
			}
			runnable = System.Math.Max(runnable, r);
			flying = System.Math.Max(flying, f);
		}
		Assert.Equal(1, runnable);
		Assert.True(flying >= 2);
		Assert.True(attacked && scaled);
		Assert.True(LevelController.instance.EnemyAvoided > 0);
		Collider2D enemy = Enemy();
		float x = enemy.transform.position.x;
		Run(0.5f);
		Assert.Equal(x - 1, enemy.transform.position.x, 1);
		Object.FindObjectOfType<KillOnTrigger>().SendMessage("OnTriggerEnter2D", enemy);
		Assert.False(enemy.enabled);
		Run(0.6f);
		Assert.True(enemy == null);
	}

	// Job 15: falling below the world kills once the fire's immortality is over; the revive offer
	// counts down; paying revives; an enemy's touch kills; too few lights open the store, whose
	// CLOSE offers again; when the offer runs out the level fails.
	[Fact]
	public void Job15_DeathReviveAndFailure()
	{
		PlayerPrefs.SetInt("Lights", 2);
		PlayerPrefs.SetInt("CI", 1);
		StartLevel(2);
		Tap("attack button");
		P.transform.position = new Vector3(P.transform.position.x, -6, 0);
		Run(0.5f);
		Assert.NotEqual(PlayerStates.Die, P.playerState);
		Run(1);
		Assert.Equal(PlayerStates.Die, P.playerState);
		Assert.DoesNotContain("[pause]", Screen);
		Run(1.5f);
		Assert.Contains("REVIVE NOW", Screen);
		float bar = Object.FindObjectOfType<UISlider>().sliderValue;
		Run(1);
		Assert.InRange(bar - Object.FindObjectOfType<UISlider>().sliderValue, 0.15f, 0.25f);
		Tap("1");
		Run(0.5f);
		Assert.Equal(PlayerStates.Jumping, P.playerState);
		Assert.Contains("[pause]", Screen);
		Assert.Equal(GameState.States.Play, GameState.state);
		P.SendMessage("OnTriggerEnter2D", Enemy());
		Assert.Equal(PlayerStates.Die, P.playerState);
		Run(1.5f);
		Tap("2");
		Assert.Contains("CLOSE", Screen);
		Assert.DoesNotContain("REVIVE NOW", Screen);
		Tap("CLOSE");
		Assert.Contains("REVIVE NOW", Screen);
		Run(5);
		Assert.DoesNotContain("REVIVE NOW", Screen);
		Assert.Contains("Failed", Screen);
	}

	// Job 16: a cleared level's score screen shows its rows, adds the reward, keeps the best
	// score, reports the total of all levels; the interstitial comes after 4 s; SHARE signs in
	// and posts; NEXT loads the next level.
	[Fact]
	public void Job16_ScoreScreenOfAClearedLevel()
	{
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		Social.localUser.Authenticate(ok => { });
		PlayerPrefs.SetInt("Score2", 100);
		StartLevel(1);
		Collect(10);
		Run(1);
		foreach (string line in new[] { "LEVEL 1", "Completed", "LIGHTS REWARDED", "10", "SCORE", "1500", "BEST SCORE" })
			Assert.Contains(line, Screen);
		Assert.Equal(20, Global.lightCount);
		Assert.Equal(20, PlayerPrefs.GetInt("Lights"));
		Assert.Equal(1500, PlayerPrefs.GetInt("Score1"));
		Social.ShowLeaderboardUI();
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 1600", log.ToString());
		Run(3);
		Assert.DoesNotContain("ShowInterstitialAd", log.ToString());
		Run(1);
		Assert.Contains("ShowInterstitialAd", log.ToString());
		Tap("SHARE");
		Assert.True(FB.IsLoggedIn);
		Assert.Contains("I just cleared level 1 with score of 1500", log.ToString());
		Tap("NEXT");
		Assert.Equal(2, LevelController.currentLevel);
		Assert.Contains("Level 2 / Avoid 3 enemies without killing any.", Screen);
		Assert.DoesNotContain("Completed", Screen);
	}

	// Job 17: pause stops the game; RESUME goes on; MAINMENU returns to the menu, with one UI
	// root and one music.
	[Fact]
	public void Job17_PauseResumeAndMainMenu()
	{
		StartLevel(1);
		Tap("pause");
		Assert.Contains("RESUME", Screen);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(GameState.States.Pause, GameState.state);
		float x = P.transform.position.x;
		Run(1);
		Assert.Equal(x, P.transform.position.x);
		Tap("RESUME");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(GameState.States.Play, GameState.state);
		Assert.True(P.transform.position.x > x + 3);
		Assert.Contains("[attack button]", Screen);
		Assert.DoesNotContain("RESUME", Screen);
		Tap("pause");
		Tap("MAINMENU");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.True(HudUI.instance == null);
		Assert.DoesNotContain("[pause]", Screen);
		// A second round: the root and the audio that live through the scenes stay single.
		Tap("TAP TO CONTINUE");
		PlayLevel(1);
		Tap("pause");
		Tap("MAINMENU");
		Assert.Single(Object.FindObjectsOfType<UIRoot>());
		Assert.Single(Object.FindObjectsOfType<AudioController>());
		Assert.True(AudioController.instance.background.isPlaying);
	}

	// Job 18: each segment starts 1 to 2 past the last one's end, at its height; the ends stay
	// within the height bounds (the chain starts at 2, next to the top one); the newest
	// segment's trigger stays ahead of the player.
	[Fact]
	public void Job18_SegmentsChainAheadWithinTheHeightBounds()
	{
		StartMenu();
		Application.LoadLevel("Scene1");
		Run(1f / 30);
		Object.FindObjectOfType<ObjectMaker>().transform.position = new Vector3(0, 2, 0);
		for (int i = 0; i < 8; i++)
		{
			Run(3);
			List<ObjectSegment> s = new List<ObjectSegment>(Object.FindObjectsOfType<ObjectSegment>());
			s.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
			for (int j = 1; j < s.Count; j++)
			{
				Vector3 gap = s[j].transform.position - s[j - 1].endpoint.position;
				Assert.InRange(gap.x, 0.99f, 2.01f);
				Assert.Equal(0, gap.y, 3);
			}
			foreach (ObjectSegment segment in s)
				Assert.InRange(segment.endpoint.position.y, -2.5f, 2.5f);
			Assert.True(s[s.Count - 1].trigger.position.x > P.transform.position.x + 4);
		}
	}

	// Job 19: the character shows run, jump (held), attack, run again, idle and die.
	[Fact]
	public void Job19_AnimationsFollowThePlayer()
	{
		StartLevel(1);
		Land();
		Assert.Equal("run", Anim());
		Assert.True(Jumped());
		Assert.Equal("jump", Anim());
		Run(1);
		Assert.False(P.anim.isPlaying);
		Land();
		Run(1);
		Assert.Equal("run", Anim());
		Assert.True(P.anim.isPlaying);
		Tap("attack button");
		Assert.Equal("attack", Anim());
		Run(2.5f);
		Assert.Equal("run", Anim());
		P.anim.idle();
		Assert.Equal("idle", Anim());
		Fall();
		Assert.Equal("die", Anim());
	}

	// Job 20: music plays in the menu; the sound switch mutes music and sounds (the click
	// included); a tap plays the click; footsteps sound while running, muted, and stop in a jump.
	[Fact]
	public void Job20_MusicClickSwitchAndFootsteps()
	{
		StartMenu();
		AudioController audio = AudioController.instance;
		Assert.True(audio.background.isPlaying);
		Assert.False(audio.background.mute);
		Tap("sound on");
		Assert.True(audio.buttons.isPlaying);
		Assert.True(audio.background.mute);
		Assert.True(audio.buttons.mute);
		Assert.Equal(0, PlayerPrefs.GetInt("IsMusic"));
		PlayLevel(1);
		Land();
		Run(0.1f);
		AudioSource steps = P.GetComponent<AudioSource>();
		Assert.True(steps.isPlaying);
		Assert.True(steps.mute);
		Assert.True(Jumped());
		Assert.False(steps.isPlaying);
	}

	// The goal and time limit: level 2 forbids kills, and a kill wipes all progress while the
	// level goes on; level 3 fails once its 60 s have passed.
	[Fact]
	public void LevelController_ForbiddenActionResetsAndPassedTimeLimitFails()
	{
		StartLevel(2);
		Collect(1);
		Kill();
		Run(0.1f);
		Assert.Equal(0, LevelController.instance.Score);
		Assert.Equal(0, LevelController.instance.EnemyKilled);
		Assert.Equal(0, LevelController.instance.LightsCollected);
		Assert.Equal(GameState.States.Play, GameState.state);
		Tap("pause");
		Tap("MAINMENU");
		StartLevel(3);
		Run(58);
		Assert.Equal(GameState.States.Play, GameState.state);
		Run(3);
		Assert.Contains("Failed", Screen);
		Assert.Equal(3, PlayerPrefs.GetInt("Level", 1));
	}

	// A jump from the ground comes at once; in the air a second one needs more than 0.3 s after
	// the first; two at most; a landing gives them back.
	[Fact]
	public void PlayerController_DoubleJumpAndItsDelay()
	{
		StartLevel(1);
		Land();
		Assert.True(Jumped());
		Assert.False(Jumped());
		Assert.True(Jumped());
		Run(0.5f);
		Assert.False(Jumped());
		Land();
		Assert.True(Jumped());
	}

	// Frames step by time (4 sprites a 0.4 s cycle: one each 0.1 s); a looping animation starts
	// over; one that does not holds its last frame and stops.
	[Fact]
	public void SpriteAnimator_FrameIndexLoopAndHold()
	{
		GameObject go = new GameObject("anim");
		SpriteAnimator anim = go.AddComponent<SpriteAnimator>();
		Texture[] sprites = new Texture[4];
		for (int i = 0; i < 4; i++)
			sprites[i] = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		anim.sprites = sprites;
		anim.speed = 0.4f;
		anim.loop = true;
		anim.renderer = go.AddComponent<MeshRenderer>();
		anim.StartCoroutine(anim.play());
		for (int i = 0; i < 4; i++)
		{
			Run(i == 0 ? 2f / 30 : 0.1f);
			Assert.Same(sprites[i], anim.renderer.material.mainTexture);
		}
		Run(0.1f);
		Assert.Same(sprites[0], anim.renderer.material.mainTexture);
		Assert.True(anim.isPlaying);
		anim.loop = false;
		anim.StartCoroutine(anim.play());
		Run(1);
		Assert.Same(sprites[3], anim.renderer.material.mainTexture);
		Assert.False(anim.isPlaying);
	}

	// Each paid revive doubles the price (1, 2, then 4) and takes its lights, saved; the score
	// screen sets the price back to 1.
	[Fact]
	public void ReviveUI_PriceDoublesPerPaidReviveAndResetsOnTheScoreScreen()
	{
		PlayerPrefs.SetInt("Lights", 10);
		StartLevel(1);
		Fall();
		Tap("1");
		Run(1);
		Assert.Equal(9, Global.lightCount);
		Fall();
		Tap("2");
		Assert.Equal(7, Global.lightCount);
		Assert.Equal(7, PlayerPrefs.GetInt("Lights"));
		Assert.Equal(4, ReviveUI.lightsForRevive);
		Run(1);
		Fall();
		Assert.Contains("4", Screen);
		Run(5.5f);
		Assert.Contains("Failed", Screen);
		Assert.Equal(1, ReviveUI.lightsForRevive);
	}

	// The best score is kept when a run scores less, failed or cleared; only a cleared level
	// adds its reward; RETRY plays the level again; MAIN MENU returns to the menu.
	[Fact]
	public void ScoreUI_KeepsTheBestScoreAndRewardsOnlyAClearedLevel()
	{
		PlayerPrefs.SetInt("Score1", 2000);
		StartLevel(1);
		Fall();
		Run(5.5f);
		Assert.Contains("Failed", Screen);
		Assert.Contains("2000", Screen);
		Assert.DoesNotContain("NEXT", Screen);
		Assert.Equal(0, Global.lightCount);
		Tap("RETRY");
		Collect(10);
		Run(1);
		Assert.Contains("Completed", Screen);
		Assert.Contains("2000", Screen);
		Assert.Equal(2000, PlayerPrefs.GetInt("Score1"));
		Assert.Equal(20, Global.lightCount);
		Tap("MAIN MENU");
		Assert.Equal(1, Application.loadedLevel);
	}

	// The registry keeps a source's slot, gives a destroyed source's slot to the next one, and
	// each switch mutes its own list, new sources included.
	[Fact]
	public void AudioController_RegistrySlotsAndMuteSwitches()
	{
		AudioSource a = new GameObject("a").AddComponent<AudioSource>();
		AudioSource b = new GameObject("b").AddComponent<AudioSource>();
		AudioSource music = new GameObject("m").AddComponent<AudioSource>();
		int slot = AudioController.PlaySound(a);
		int other = AudioController.PlaySound(b);
		Assert.NotEqual(slot, other);
		Assert.Equal(other, AudioController.PlaySound(b));
		Object.Destroy(a.gameObject);
		Run(1f / 30);
		AudioSource c = new GameObject("c").AddComponent<AudioSource>();
		Assert.Equal(slot, AudioController.PlaySound(c));
		AudioController.PlayMusic(music);
		AudioController.IsSound = false;
		Assert.True(b.mute && c.mute);
		Assert.False(music.mute);
		AudioController.PlaySound(a = new GameObject("d").AddComponent<AudioSource>());
		Assert.True(a.mute);
		AudioController.IsMusic = false;
		AudioController.IsSound = true;
		Assert.True(music.mute);
		Assert.False(b.mute || c.mute || a.mute);
	}
}
