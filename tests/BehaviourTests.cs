using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using GooglePlayGames.Native;
using UnityAndroid;
using UnityEngine;
using Xunit;

public class BehaviourTests : GameTest
{
	// Receives the Die that KillOnTrigger sends.
	public class Mortal : MonoBehaviour
	{
		public int deaths;

		void Die()
		{
			deaths++;
		}
	}

	// The RGBA bytes of an 8-bit RGBA PNG, rows from the top: the IDAT data inflated and unfiltered.
	static byte[] Pixels(string file)
	{
		byte[] png = File.ReadAllBytes(file);
		MemoryStream idat = new MemoryStream(), raw = new MemoryStream();
		for (int i = 8, n; i < png.Length; i += 12 + n)
		{
			n = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(i));
			if (Encoding.ASCII.GetString(png, i + 4, 4) == "IDAT")
				idat.Write(png, i + 8, n);
		}
		idat.Position = 0;
		new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
		byte[] r = raw.ToArray();
		int s = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)) * 4, h = r.Length / (s + 1);
		byte[] o = new byte[s * h];
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < s; x++)
			{
				int a = x >= 4 ? o[y * s + x - 4] : 0, b = y > 0 ? o[(y - 1) * s + x] : 0, c = x >= 4 && y > 0 ? o[(y - 1) * s + x - 4] : 0;
				int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
				int[] add = { 0, a, b, (a + b) / 2, pa <= pb && pa <= pc ? a : pb <= pc ? b : c };
				o[y * s + x] = (byte)(r[y * (s + 1) + 1 + x] + add[r[y * (s + 1)]]);
			}
		}
		return o;
	}

	// Job 21 (and the rule of alpha recovery): with no licence the black camera draws the left
	// half and the white one the right; 50% red drawn over both comes out red at alpha 128, the
	// bare background clear; one PNG a frame, then time runs again.
	[Fact]
	public void Job21_AnimationToPNGWritesAPNGAFrameWithAlphaRecovered()
	{
		StandIn.SetScreen(8, 4);
		StandIn.onRender = () =>
		{
			StandIn.screen[1] = new Color(0.5f, 0, 0);
			StandIn.screen[5] = new Color(1, 0.5f, 0.5f);
		};
		AnimationToPNG capture = new GameObject("Capture").AddComponent<AnimationToPNG>();
		capture.folder = Path.Combine(folder, "png");
		capture.framesToCapture = 2;
		StandIn.Frame(1f / 30);
		Texture2D[] first = Array.ConvertAll(new[] { "texb", "texw", "outputtex" }, n =>
			(Texture2D)typeof(AnimationToPNG).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(capture));
		Assert.DoesNotContain(null, first);
		Run(0.2f);
		// The next frame freed the first frame's textures.
		Assert.All(first, t => Assert.True(t == null));
		Assert.Equal(new[] { "0001.png", "0002.png" }, Array.ConvertAll(Directory.GetFiles(capture.folder), Path.GetFileName));
		byte[] pixels = Pixels(Path.Combine(capture.folder, "0002.png"));
		Assert.Equal(4 * 4 * 4, pixels.Length);
		int bottom = 3 * 16;
		Assert.Equal(new byte[] { 255, 0, 0, 128 }, pixels[(bottom + 4)..(bottom + 8)]);
		Assert.Equal(new byte[] { 0, 0, 0, 0 }, pixels[bottom..(bottom + 4)]);
		Assert.Equal(1, Time.timeScale);
	}

	// Job 22: ticked flags act at the next gizmo draw (the render phase of a frame) and clear.
	[Fact]
	public void Job22_LevelEditorReadsWritesAndResetsInItsGizmoDraw()
	{
		string json = "[{\"i\":{\"m\":\"Survive.\",\"r\":40},\"v\":{\"lt\":3,\"ltt\":45,\"wo\":2,\"wn\":1,\"wnt\":60}}]";
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "in.json"), json);
		LevelEditor editor = new GameObject("Editor").AddComponent<LevelEditor>();
		editor.fileRead = "/in.json";
		editor.fileWrite = "/out.json";
		editor.read = editor.write = true;
		StandIn.Frame(1f / 30);
		Assert.False(editor.read || editor.write);
		Assert.Equal("Survive.", editor.levels[0].info.message);
		Assert.Equal(json, File.ReadAllText(Path.Combine(folder, "out.json")));
		editor.reset = true;
		StandIn.Frame(1f / 30);
		Assert.Empty(editor.levels);
		Assert.False(editor.reset);
	}

	// Job 23: MobileCoreAd starts the plug-in with its three ad units, shows the stickee, keeps
	// the interstitial's answer, and the back key hides the stickee; Audience Network calls Java.
	[Fact]
	public void Job23_MobileCoreAdAndAudienceNetworkDriveTheirPlugins()
	{
		FieldInfo plugin = typeof(MobileCoreAd).GetField("mMobilecoreAndroid", BindingFlags.NonPublic | BindingFlags.Static);
		plugin.SetValue(null, null);
		MobileCoreAd ad = null;
		string log = Output(() =>
		{
			ad = new GameObject("MobileCoreAd").AddComponent<MobileCoreAd>();
			Run(0.1f);
			MobileCoreAd.ShowStickee();
			MobileCoreAd.ShowInterstitial();
			StandIn.KeyUp(KeyCode.Escape);
			Run(0.1f);
			FbAudienceNetworkAndroid.LoadInterstitial();
			FbAudienceNetworkAndroid.ShowInterstitial();
		});
		plugin.SetValue(null, null);
		Assert.Contains("MobilecoreAndroid: initialised with 3 ad units", log);
		Assert.Contains("SetStickeezPosition 12", log);
		Assert.Equal("INTERSTITIAL_NO_CONNECTION", typeof(MobileCoreAd).GetField("offerwallCallbackString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ad));
		Assert.Contains("OnBackPressed, stickee hidden", log);
		Assert.Contains("FbAudienceNetwork.LoadInterstitialAd", log);
		Assert.Contains("FbAudienceNetwork.ShowInterstitialAd", log);
	}

	// Job 24: DestroyOnFall (only once landed: > 1 s off the ground, or below y -10) and
	// DestroyOnInvisible (the root, 5 s after going out of view, unless seen again).
	[Fact]
	public void Job24_DestroyOnFallAndDestroyOnInvisible()
	{
		GameObject landed = new GameObject("Landed");
		landed.AddComponent<DestroyOnFall>();
		GameObject low = new GameObject("Low");
		low.transform.position = new Vector3(0, -11, 0);
		low.AddComponent<DestroyOnFall>();
		Run(2);
		Assert.True(landed);
		Assert.False(low);
		landed.SendMessage("OnCollisionStay2D", new Collision2D());
		Run(0.9f);
		landed.SendMessage("OnCollisionStay2D", new Collision2D());
		Run(0.9f);
		Assert.True(landed);
		Run(0.3f);
		Assert.False(landed);

		GameObject root = new GameObject("Segment");
		GameObject part = new GameObject("Part");
		part.transform.parent = root.transform;
		part.AddComponent<DestroyOnInvisible>();
		part.SendMessage("OnBecameInvisible");
		Run(2);
		part.SendMessage("OnBecameVisible");
		Run(4);
		part.SendMessage("OnBecameInvisible");
		Run(4.9f);
		Assert.True(root);
		Run(0.2f);
		Assert.False(root);
	}

	// Job 24: KillOnTrigger sends Die to a layer of its mask only; a Bomb shrinks its particles on
	// touching the enemy layer (9) only.
	[Fact]
	public void Job24_KillOnTriggerAndBombActOnTheirLayers()
	{
		KillOnTrigger kill = new GameObject("Kill Zone").AddComponent<KillOnTrigger>();
		kill.layer = new LayerMask { value = 1 << 8 };
		Bomb bomb = new GameObject("Bomb").AddComponent<Bomb>();
		bomb.particle = bomb.gameObject.AddComponent<ParticleEmitter>();
		bomb.particle.minSize = bomb.particle.maxSize = 2;
		Mortal player = new GameObject("Player").AddComponent<Mortal>(), enemy = new GameObject("Enemy").AddComponent<Mortal>();
		player.gameObject.layer = 8;
		enemy.gameObject.layer = 9;
		Run(0.1f);
		foreach (Mortal m in new[] { player, enemy })
			kill.SendMessage("OnTriggerEnter2D", m.gameObject.AddComponent<Collider2D>());
		Assert.Equal(new[] { 1, 0 }, new[] { player.deaths, enemy.deaths });
		bomb.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
		Assert.Equal(2, bomb.particle.minSize);
		bomb.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
		Assert.Equal(new[] { 0.5f, 0.5f }, new[] { bomb.particle.minSize, bomb.particle.maxSize });
	}

	// Job 24: ObjectRotate turns a full turn a second, Arrow flies along its right, PingPong bobs
	// ±distance about its start, GUITexturePorting covers the screen.
	[Fact]
	public void Job24_RotateArrowPingPongAndGUITextureMoveAsSet()
	{
		ObjectRotate rotate = new GameObject("Loader").AddComponent<ObjectRotate>();
		Arrow arrow = new GameObject("Arrow").AddComponent<Arrow>();
		arrow.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
		PingPong bob = new GameObject("Bob").AddComponent<PingPong>();
		bob.transform.localPosition = new Vector3(3, 1, 0);
		bob.distance = 2;
		GUITexture texture = new GameObject("Background").AddComponent<GUITexture>();
		texture.gameObject.AddComponent<GUITexturePorting>();
		StandIn.Frame(0.25f);
		Assert.True(Vector3.up == rotate.transform.right);
		Assert.True(new Vector3(0, 1.25f, 0) == arrow.transform.position);
		Assert.Equal(new float[] { 0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height }, new[] { texture.pixelInset.x, texture.pixelInset.y, texture.pixelInset.width, texture.pixelInset.height });
		StandIn.Frame((float)Math.PI / 2 - 0.25f);
		Assert.Equal(3, bob.transform.localPosition.y, 3);
		StandIn.Frame((float)Math.PI);
		Assert.Equal(-1, bob.transform.localPosition.y, 3);
		Assert.Equal(3, bob.transform.localPosition.x);
	}

	// Job 24: the splash's SceneLoader loads the menu after its delay; the KeepAlive objects (the
	// UI root, the audio) survive the load, the splash does not.
	[Fact]
	public void Job24_SceneLoaderLoadsAfterDelayAndKeepAliveSurvives()
	{
		Application.LoadLevel("Splash");
		Run(1f / 30);
		GameObject splash = UnityEngine.Object.FindObjectOfType<GUITexturePorting>().gameObject;
		Run(0.9f);
		Assert.Equal(new Rect(0, 0, 960, 640), splash.GetComponent<GUITexture>().pixelInset);
		Assert.Equal(0, Application.loadedLevel);
		Run(0.2f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(splash);
		Assert.True(UnityEngine.Object.FindObjectOfType<UIRoot>() && AudioController.instance);
	}

	// Job 24: LoaderAnimation shows the loader prefab under the parent at its depth and size, and
	// Hide removes it; ParticleFinisher's Finish disables the collider and fades the tint out.
	[Fact]
	public void Job24_LoaderAnimationShowsAndHidesAndParticleFinisherFades()
	{
		GameObject root = new GameObject("Credits"), parent = new GameObject("Container");
		LoaderAnimation.Show(root, 10, parent);
		Transform loader = parent.transform.GetChild(0);
		Assert.Equal(0, root.transform.childCount);
		Assert.Equal(10, loader.GetComponent<UISprite>().depth);
		Assert.True(new Vector3(128, 128, 1) == loader.localScale);
		Run(0.1f);
		LoaderAnimation.Hide();
		Run(0.1f);
		Assert.False(loader);

		GameObject light = new GameObject("Light");
		Collider2D collider = light.AddComponent<Collider2D>();
		Material tint = light.AddComponent<ParticleRenderer>().material;
		light.AddComponent<ParticleFinisher>().particle = light.AddComponent<ParticleEmitter>();
		Run(0.1f);
		light.SendMessage("Finish");
		Assert.False(collider.enabled);
		Run(0.1f);
		Assert.InRange(tint.GetColor("_TintColor").a, 0.1f, 0.9f);
		Run(0.2f);
		Assert.Equal(0, tint.GetColor("_TintColor").a);
	}

	// Job 26: each call is refused with the client's message; a null message at construction.
	[Fact]
	public void Job26_UnsupportedAppStateClientRefusesEachCallWithItsMessage()
	{
		UnsupportedAppStateClient client = new UnsupportedAppStateClient("no app state");
		Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
		Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[1], null)).Message);
		Assert.Throws<ArgumentNullException>(() => new UnsupportedAppStateClient(null));
	}

	// Job 27: age, age range and a known gender are kept; an unknown gender (2) leaves it as it was.
	[Fact]
	public void Job27_MobilecoreUserPropertiesKeepAgeRangeAndKnownGender()
	{
		MobilecoreUserProperties user = new MobilecoreUserProperties().setAge(30).setAgeRange(15, 40).setGender(MobilecoreUserProperties.GENDER_FEMALE).setGender(2);
		Assert.Equal(new[] { 30, 15, 40, 1 }, new[] { user.getAge(), user.getAgeRangeMin(), user.getAgeRangeMax(), user.getGender() });
	}

	// LevelData's JSON keeps every field, enums and escaped text included; string numbers are
	// read too; an entry missing a key, or not an object, is refused.
	[Fact]
	public void LevelDataJsonRoundTripsAndRefusesMalformedEntries()
	{
		LevelData level = new LevelData
		{
			info = new LevelData.LevelInfo { message = "Kill \"3\" / é", reward = 30 },
			value = new LevelData.LevelValue { levelType = LevelData.LevelType.MakeScore, levelTypeTarget = 3000, without = LevelData.Withouts.CollectLights, within = LevelData.Withins.TimeLimit, withinTarget = 90 }
		};
		LevelData back = LevelData.JsonToArrayList(LevelData.ArrayListToJson(new List<LevelData> { level }))[0];
		Assert.Equal(level.info.message, back.info.message);
		Assert.Equal(30, back.info.reward);
		Assert.Equal(new object[] { LevelData.LevelType.MakeScore, 3000, LevelData.Withouts.CollectLights, LevelData.Withins.TimeLimit, 90 },
			new object[] { back.value.levelType, back.value.levelTypeTarget, back.value.without, back.value.within, back.value.withinTarget });
		Assert.Equal(10, LevelData.JsonToArrayList("[{\"i\":{\"m\":\"x\",\"r\":\"10\"},\"v\":{\"lt\":0,\"ltt\":1,\"wo\":0,\"wn\":0,\"wnt\":0}}]")[0].info.reward);
		Assert.Throws<KeyNotFoundException>(() => LevelData.JsonToArrayList("[{\"i\":{\"m\":\"x\",\"r\":1},\"v\":{\"lt\":0}}]"));
		Assert.Throws<InvalidCastException>(() => LevelData.JsonToArrayList("[1]"));
	}
}
