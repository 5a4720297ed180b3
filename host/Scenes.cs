// The example host's scenes and prefabs: it does the engine's part, building the objects of the
// "Splash", "Menu" and "Scene1" scenes and the prefabs from the game's real components with their
// inspector values. No art here: blank placeholder atlas, fonts, textures and audio clips.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Register fills atlas, font1, font2, clip and blank once; every prefab and scene builder
	/// below reads them, so Register must run before any scene is loaded.
	/// </summary>
	static UIAtlas atlas;
	static UIFont font1, font2;
	static AudioClip clip;
	static Texture blank;
	static string serverUrl;

	// Registers the prefabs and the scenes, in build order; the game server answers on port.
	public static void Register(int port)
	{
		// Only Menu reads this, handing it to the ServerTime object so that it asks the game
		// server on the loopback port chosen by the host.
		serverUrl = "http://127.0.0.1:" + port + "/BIO/GetServerTime";
		atlas = StandIn.Prefab(null, "Atlas").AddComponent<UIAtlas>();
		font1 = StandIn.Prefab(null, "Font1").AddComponent<UIFont>();
		font2 = StandIn.Prefab(null, "Font2").AddComponent<UIFont>();
		// 4410 samples at 44100 Hz in one channel: a tenth of a second of audio, shared by every
		// AudioSource built here.
		clip = AudioClip.Create("blank", 4410, 1, 44100, false);
		blank = new Texture2D(1, 1, TextureFormat.ARGB32, false);

		UI<BorderUI>("Border");
		UI<CharacterSelectionUI>("CharacterSelection");
		// Builds an absolute file URI from the path of Credits.txt beside the host's binaries, so
		// the credits screen reads it as a URL.
		UI<CreditsUI>("Credits").url = new Uri(Path.Combine(AppContext.BaseDirectory, "Credits.txt")).AbsoluteUri;
		UI<DailyBonusUI>("DailyBonus");
		UI<FBLeaderBoardUI>("FBLeaderBoard");
		UI<FreeLightUI>("FreeLight");
		HudUI hud = UI<HudUI>("Hud");
		// UI fills only atlas and font fields, so the Hud's blackEffect is given its own UITexture
		// child here.
		hud.blackEffect = NGUITools.AddChild(hud.gameObject).AddComponent<UITexture>();
		UI<InAppPurchaseUI>("InAppPurchase");
		UI<LevelSelectionUI>("LevelSelection");
		UI<MainMenu>("MainMenu");
		UI<PauseUI>("Pause");
		UI<PopupUI>("Popup");
		UI<ReviveUI>("Revive");
		UI<ScoreUI>("Score");
		UI<SocialMenuUI>("SocialMenu");
		UISprite loader = UI<UISprite>("Loader");
		loader.spriteName = "loader";
		loader.gameObject.AddComponent<ObjectRotate>();

		// One revive prefab, with its sound and renderer, is shared by all five characters.
		GameObject revive = StandIn.Prefab(null, "Revive");
		revive.AddComponent<Revive>();
		revive.AddComponent<AudioSource>().clip = clip;
		revive.AddComponent<MeshRenderer>();
		// Indexes Global.characters 0 to 4, so that array needs at least five entries; the index
		// also picks each character's attack.
		for (int i = 0; i < 5; i++)
			Character(i, revive);

		// Program loads "Splash" first; its SceneLoader then opens "Menu", whose builder expects
		// the UI root that Splash made.
		StandIn.RegisterScene("Splash", Splash);
		StandIn.RegisterScene("Menu", Menu);
		StandIn.RegisterScene("Scene1", Scene1);
	}

	// A UI prefab: the screen's component, with the atlas and fonts set.
	static T UI<T>(string name) where T : MonoBehaviour
	{
		T screen = StandIn.Prefab("Prefabs/UI/" + name).AddComponent<T>();
		// Reflection fills any public field of T named atlas1, atlas, font1 or font2; fields with
		// other names keep their defaults, which is why some screens get extra set-up after this
		// call.
		Dictionary<string, object> values = new Dictionary<string, object> { { "atlas1", atlas }, { "atlas", atlas }, { "font1", font1 }, { "font2", font2 } };
		foreach (FieldInfo f in typeof(T).GetFields())
			if (values.ContainsKey(f.Name))
				f.SetValue(screen, values[f.Name]);
		return screen;
	}

	/// <summary>
	/// A child built through NGUITools.AddChild, named and placed in its parent's local space;
	/// attack objects pass active false so they start hidden.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 position, bool active = true)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = name;
		go.transform.localPosition = position;
		go.SetActive(active);
		return go;
	}

	// The first scene: what lives through every scene (the UI root and the audio), and the
	// full-screen splash, whose loader opens "Menu" after a second.
	static void Splash()
	{
		GameObject root = new GameObject("UI Root");
		// UI layer 5, so cullingMask is 1 << 5 = 32 and this camera draws only that layer.
		root.layer = 5;
		root.AddComponent<UIRoot>();
		Camera camera = root.AddComponent<Camera>();
		camera.orthographic = true;
		camera.cullingMask = 1 << root.layer;
		root.AddComponent<UICamera>();
		root.AddComponent<KeepAlive>();

		GameObject audio = new GameObject("Audio");
		AudioController controller = audio.AddComponent<AudioController>();
		controller.background = audio.AddComponent<AudioSource>();
		controller.background.clip = clip;
		controller.buttons = audio.AddComponent<AudioSource>();
		controller.buttons.clip = clip;
		audio.AddComponent<KeepAlive>();

		GameObject splash = new GameObject("Splash");
		splash.AddComponent<GUITexture>().texture = blank;
		splash.AddComponent<GUITexturePorting>();
		SceneLoader loader = splash.AddComponent<SceneLoader>();
		loader.scene = "Menu";
		loader.delay = 1;
	}

	// The menu, its UI under the kept root.
	static void Menu()
	{
		// Menu finds the root that Splash kept; loaded without Splash first, FindObjectOfType
		// finds none and the .gameObject access fails.
		GameObject root = UnityEngine.Object.FindObjectOfType<UIRoot>().gameObject;
		new GameObject("Global").AddComponent<Global>();
		new GameObject("ServerTime").AddComponent<ServerTime>().url = serverUrl;
		new GameObject("MobileCoreAd").AddComponent<MobileCoreAd>();
		new GameObject("OpenIAB").AddComponent<OpenIABTest>();
		// These two are built under the root, not through UI, so their fields are set by hand; the
		// menu gets atlas1 and font1 only.
		InstructionsUI instructions = NGUITools.AddChild(root).AddComponent<InstructionsUI>();
		instructions.atlas1 = atlas;
		instructions.font1 = font1;
		instructions.font2 = font2;
		MainMenu menu = NGUITools.AddChild(root).AddComponent<MainMenu>();
		menu.atlas1 = atlas;
		menu.font1 = font1;
	}

	static void Scene1()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5;
		cam.AddComponent<SmoothFollow2D>();
		// Both spawn points are children of the camera, 9 units ahead of it, one 2 below and one 2
		// above, so they move with it.
		Transform groundSpawn = Child(cam, "Spawn Ground", new Vector3(9, -2, 10)).transform;
		Transform airSpawn = Child(cam, "Spawn Air", new Vector3(9, 2, 10)).transform;

		ObjectMaker maker = new GameObject("ObjectMaker").AddComponent<ObjectMaker>();
		// Three segments that rise 0, 1 and -1 over their length, placed 1 to 2 units apart, with
		// height kept between -3 and 3.
		maker.objects = new[] { Segment("Flat", 0), Segment("Up", 1), Segment("Down", -1) };
		maker.minSeperation = 1;
		maker.maxSeperation = 2;
		maker.clampHeight = true;
		maker.minHeight = -3;
		maker.maxHeight = 3;

		EnemySpawner ground = new GameObject("Runnable Enemies").AddComponent<EnemySpawner>();
		ground.enemies = new[] { Enemy("Spear Enemy", 0), Enemy("Spike Enemy", 1) };
		ground.spawnPoint = groundSpawn;
		// Ground enemies start after a one-second delay; the air spawner instead waits for its
		// last enemy's birth and varies the height by up to 1.
		ground.initialDelay = 1;
		ground.enemyMoveDirection = EnemyMoveDirection.Left;
		EnemySpawner air = new GameObject("Flying Enemies").AddComponent<EnemySpawner>();
		air.enemies = new[] { Enemy("Scale Enemy", 2) };
		air.spawnPoint = airSpawn;
		air.heightRandomness = 1;
		air.spawnCriteria = EnemySpawner.SpawnCriteria.AfterBirthOfLastEnemy;
		air.enemyMoveDirection = EnemyMoveDirection.Left;

		LevelController level = new GameObject("LevelController").AddComponent<LevelController>();
		// The level controller gets the spawners' objects, not the spawner components.
		level.runnableEnemy = ground.gameObject;
		level.flyingEnemy = air.gameObject;
		level.levelFinishClip = level.levelFailedClip = clip;

		// Inactive while its inspector values are set, so that Awake sees them, as in the engine.
		GameObject play = new GameObject("GamePlay");
		play.SetActive(false);
		play.transform.position = new Vector3(0, 1, 0);
		play.AddComponent<GamePlay>().objectMaker = maker;
		play.SetActive(true);

		GameObject killZone = new GameObject("Kill Zone");
		killZone.transform.position = new Vector3(0, -8, 0);
		killZone.AddComponent<Collider2D>();
		// 1 << 8 | 1 << 9 = 256 + 512 = 768: layers 8 and 9, which Character and Enemy give
		// players and enemies.
		killZone.AddComponent<KillOnTrigger>().layer = new LayerMask { value = 1 << 8 | 1 << 9 };
	}

	// A level segment: its endpoint and trigger, a ground collider, and three lights.
	static GameObject Segment(string name, float rise)
	{
		GameObject segment = StandIn.Prefab(null, name);
		segment.AddComponent<MeshRenderer>();
		segment.AddComponent<DestroyOnInvisible>();
		ObjectSegment s = segment.AddComponent<ObjectSegment>();
		// The end sits 10 units along and rise units up, so the next segment can start there; the
		// trigger and ground sit halfway, at x 5.
		s.endpoint = Child(segment, "End", new Vector3(10, rise, 0)).transform;
		s.trigger = Child(segment, "Trigger", new Vector3(5, 0, 0)).transform;
		Child(segment, "Ground", new Vector3(5, -1, 0)).AddComponent<Collider2D>();
		for (int i = 0; i < 3; i++)
		{
			// Lights at x 2, 5 and 8, climbing with the segment: for rise 1 their heights are 1,
			// 1.33 and 1.67; for rise -1 they are 1, 0.67 and 0.33.
			GameObject light = Child(segment, "Light", new Vector3(2 + 3 * i, 1 + rise * i / 3, 0));
			light.layer = 12;
			light.AddComponent<LightCollection>();
			light.AddComponent<AudioSource>().clip = clip;
			light.AddComponent<Collider2D>();
			light.AddComponent<ParticleRenderer>();
			// The finisher is handed the emitter added on this same object.
			light.AddComponent<ParticleFinisher>().particle = light.AddComponent<ParticleEmitter>();
		}
		return segment;
	}

	// An enemy walking toward the player, with its attack: 0 spear, 1 spikes, 2 scale.
	static GameObject Enemy(string name, int kind)
	{
		GameObject enemy = StandIn.Prefab(null, name);
		enemy.tag = "Enemy";
		enemy.layer = 9;
		enemy.AddComponent<Collider2D>();
		enemy.AddComponent<MeshRenderer>();
		enemy.AddComponent<DestroyOnInvisible>();
		EnemyController controller = enemy.AddComponent<EnemyController>();
		controller.speed = 2;
		controller.attackDistance = 3;
		// Kind 0 gets the spear, kind 1 the spikes, and every other kind the scale attack.
		if (kind == 0)
		{
			ESpearAttack spear = enemy.AddComponent<ESpearAttack>();
			spear.plane = Child(enemy, "Spear", Vector3.zero, false).transform;
			spear.releaseDelay = 0.2f;
			controller.attack = spear;
		}
		else if (kind == 1)
		{
			ESpikeAttack spikes = enemy.AddComponent<ESpikeAttack>();
			spikes.planes = new Transform[4];
			for (int i = 0; i < 4; i++)
				spikes.planes[i] = Child(enemy, "Spike", new Vector3(-0.6f + 0.4f * i, -0.5f, 0), false).transform;
			controller.attack = spikes;
		}
		else
		{
			EScaleAttack scale = enemy.AddComponent<EScaleAttack>();
			scale.plane = Child(enemy, "Plane", Vector3.zero, false).transform;
			scale.targetScale = new Vector3(3, 3, 1);
			scale.scaleTime = 0.5f;
			controller.attack = scale;
		}
		return enemy;
	}

	// A character: its controller, body, footsteps, five animations and its attack (sword, fire,
	// arrow, bomb, dragon).
	static void Character(int index, GameObject revive)
	{
		GameObject go = StandIn.Prefab(Global.characters[index]);
		go.tag = "Player";
		// Layer 8 puts the player inside the kill zone's mask.
		go.layer = 8;
		PlayerController player = go.AddComponent<PlayerController>();
		player.speed = 10;
		player.maxSpeed = 5;
		player.jumpForce = 100;
		player.revive = revive;
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<Collider2D>();
		go.AddComponent<AudioSource>().clip = clip;
		go.AddComponent<FootStepSoundMaker>();

		AnimationController anim = go.AddComponent<AnimationController>();
		// Only the run animation starts active; run and idle loop, while die, jump and attack play
		// once.
		anim.runAnim = Animation(go, "run", true, true);
		anim.dieAnim = Animation(go, "die", false, false);
		anim.jumpAnim = Animation(go, "jump", false, false);
		anim.attackAnim = Animation(go, "attack", false, false);
		anim.idleAnim = Animation(go, "idle", false, true);
		player.anim = anim;

		// Index 0 gets the sword, 1 fire, 2 the arrow, 3 the bomb, and 4 or more the dragon.
		if (index == 0)
		{
			SwordAttack sword = go.AddComponent<SwordAttack>();
			sword.arrow = Child(go, "Sword", Vector3.right, false);
			// Copies the player's maxSpeed, 5, at this moment; changing the player's later does
			// not reach the sword.
			sword.maxSpeed = player.maxSpeed;
			sword.boostSpeed = 3;
			player.attackHandler = sword;
		}
		else if (index == 1)
		{
			player.attackHandler = go.AddComponent<FireAttack>();
		}
		else if (index == 2)
		{
			ArrowAttack arrow = go.AddComponent<ArrowAttack>();
			arrow.arrow = Child(go, "Arrow", Vector3.right, false);
			arrow.arrow.AddComponent<Arrow>();
			player.attackHandler = arrow;
		}
		else if (index == 3)
		{
			BombAttack bomb = go.AddComponent<BombAttack>();
			bomb.bomb = Child(go, "Bomb", Vector3.right, false);
			bomb.bomb.AddComponent<Rigidbody2D>();
			bomb.bomb.AddComponent<Bomb>().particle = bomb.bomb.AddComponent<ParticleEmitter>();
			player.attackHandler = bomb;
		}
		else
		{
			DragonAttack dragon = go.AddComponent<DragonAttack>();
			dragon.fire = Child(go, "Fire", Vector3.right, false);
			dragon.fire.AddComponent<Rigidbody2D>();
			player.attackHandler = dragon;
		}
	}

	static SpriteAnimator Animation(GameObject character, string name, bool active, bool loop)
	{
		GameObject go = Child(character, name, Vector3.zero, active);
		SpriteAnimator animator = go.AddComponent<SpriteAnimator>();
		// Four blank frames at speed 0.5, so an animation runs but shows nothing.
		animator.sprites = new[] { blank, blank, blank, blank };
		animator.speed = 0.5f;
		animator.loop = loop;
		animator.renderer = go.AddComponent<MeshRenderer>();
		return animator;
	}

	// A button's names: its labels' texts, else its icon sprites' names (all, and each), else its
	// own sprite's.
	public static List<string> ButtonNames(UIButtonMessage button)
	{
		List<string> names = new List<string>();
		// FindAll skips inactive objects, so only labels that are active count; the texts come
		// parent first, then children.
		foreach (UILabel label in FindAll<UILabel>(button.gameObject))
			names.Add(label.text);
		if (names.Count > 0)
			return names;
		// A button with no active label must carry a UIImageButton, whose target sprite is left
		// out of the icon names.
		UIImageButton image = button.GetComponent<UIImageButton>();
		foreach (UISprite sprite in FindAll<UISprite>(button.gameObject))
			if (sprite != image.target)
				names.Add(sprite.spriteName);
		// Entry 0 is what Screen prints: icons "a" and "b" give ["a b", "a", "b"], so both
		// together or each alone can be tapped; with no icons it is the target sprite's name
		// alone.
		names.Insert(0, names.Count > 0 ? string.Join(" ", names) : image.target.spriteName);
		return names;
	}

	// Taps the first active, enabled button of that name, through its UIButtonMessage, as a tap
	// would: the click, then the touch ends there; false when there is none.
	public static bool Tap(string name)
	{
		foreach (UIButtonMessage button in UnityEngine.Object.FindObjectsOfType<UIButtonMessage>())
		{
			// A button whose collider is disabled is skipped; the first match in
			// FindObjectsOfType's order wins, and a button with no Collider would fail here.
			if (button.GetComponent<Collider>().enabled && ButtonNames(button).Contains(name))
			{
				// SendMessage reaches every component on the button, so the button sound's OnClick
				// runs along with the button's own handler.
				button.SendMessage("OnClick");
				Vector3 p = button.transform.position;
				// Adds half the screen to the button's position: a button at (100, -50) on a 960
				// by 640 screen is released at (580, 270).
				StandIn.Mouse(new Vector2(p.x + UnityEngine.Screen.width / 2f, p.y + UnityEngine.Screen.height / 2f), false);
				return true;
			}
		}
		return false;
	}

	// The screen: every active label's text, and [icons] for each active button with no label.
	public static List<string> Screen()
	{
		List<string> lines = new List<string>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType<UnityEngine.Object>())
		{
			// Lines follow FindObjectsOfType's order; newlines in a label become " / " so each
			// label prints on one line.
			if (o is UILabel)
				lines.Add(((UILabel)o).text.Replace("\n", " / "));
			else if (o is UIButtonMessage && FindAll<UILabel>(((UIButtonMessage)o).gameObject).Count == 0)
				lines.Add("[" + ButtonNames((UIButtonMessage)o)[0] + "]");
		}
		return lines;
	}

	static List<T> FindAll<T>(GameObject go) where T : Component
	{
		List<T> found = new List<T>();
		// An inactive object yields nothing, and neither does anything beneath it; active objects
		// are searched depth first, the parent before its children.
		if (!go.activeInHierarchy)
			return found;
		T c = go.GetComponent<T>();
		if (c != null)
			found.Add(c);
		for (int i = 0; i < go.transform.childCount; i++)
			found.AddRange(FindAll<T>(go.transform.GetChild(i).gameObject));
		return found;
	}
}
