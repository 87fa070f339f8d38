/*
 * Drives each framework component in an empty scene through the host's test fakes and checks what
 * it does. Open resets the engine, points persistent storage at a new temp directory, sets English
 * and installs one component. The tests then step simulated time and input with Play.Do. They read
 * the effects back from AndroidJavaObject.Calls, GUI.Buttons, GUI.Labels, PlayerPrefs and the
 * scene. Tests that change the language set it back to English. The bundle test without app.json
 * puts that file back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalberix;
using LittleMarketHost;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework's media, loading and helper jobs, each in the host's second form
/// (`dotnet run --project host -- <Component>`): an empty scene with a camera and the component.
/// </summary>
public class MediaTests
{
	/// <summary>
	/// Must run first in every test: the engine reset drops the objects of the test before, and the
	/// short wait lets the installed component run its startup before any assertion.
	/// </summary>
	static void Open(Type component)
	{
		Engine.Reset();
		// A fresh temp directory per call keeps data written by one test from being seen by the
		// next.
		Application.persistentDataPath = Directory.CreateTempSubdirectory("littlemarket").FullName;
		chocoI18N.SetLanguage(eCHOCO_LANGUAGE.EN);
		Engine.LoadScene(Scenes.InstallComponent(component));
		Play.Do("wait 0.1");
	}

	[Fact]
	public void VideoPlayerPlaysTwoVideosOnExoPlayerAndTheDeviceCloseSavesTheResumeTime()
	{
		Open(typeof(chocoVideoPlayer));
		var player = chocoVideoPlayer.GetInstance();
		Assert.Same(GameObject.Find("chocoVideoPlayer").GetComponent<chocoVideoPlayer>(), player);
		Assert.True(player.SupportHLS());	// the device decodes AAC: the ExoPlayer backend
		var saved = new List<string>();
		int closed = 0;
		// Each save is recorded as "name@seconds" so one list holds both the key and the time in
		// call order.
		player.RegisterSaveTimeCallback((s, p) => saved.Add(p + "@" + s), "episode");
		player.RegisterClosePlayerCallback(() => closed++);

		// An asset (file://) from 12.9 s, closed with the back key 5.5 s later; then a streamed one from 0.
		player.LoadVideo("file://videos/intro.mp4", 12.9, 30);
		Play.Do("wait 5.5", "back");
		player.LoadVideo("http://cdn.example/ep2.m3u8", 0, 10);
		Play.Do("wait 2.5", "back");
		Assert.Contains("ExoUnityPlayer.PlayVideo(\"videos/intro.mp4\", True, 12, 30)", AndroidJavaObject.Calls);
		Assert.Contains("ExoUnityPlayer.PlayVideo(\"http://cdn.example/ep2.m3u8\", False, 0, 10)", AndroidJavaObject.Calls);
		// The expected times are whole seconds: 12 plus 5.5 seconds of play is 17.5, recorded as
		// 17; 0 plus 2.5 is 2.5, recorded as 2.
		Assert.Equal(new[] { "episode@17", "episode@2" }, saved);
		Assert.Equal(2, closed);

		// The VideoView backend (a device without AAC) cuts the same prefix and shows its progress message first.
		AndroidJavaObject.Calls.Clear();
		// The component is added beside the existing player, so its calls are the only ones in the
		// cleared list.
		player.gameObject.AddComponent<chocoVideoPlayer_Android_VideoView>().LoadVideo("file://outro.mp4", 0, 5);
		Assert.Equal(new[] { "chocoVideoActivity.RegisterGameObject(\"chocoVideoPlayer\")", "chocoVideoActivity.SetProgress(\"LanraroMax\", \"Je prépare la video...\")",
			"chocoVideoActivity.PlayVideo(\"outro.mp4\", True, 0, 5)" }, AndroidJavaObject.Calls);
		Play.Do("back");
		Assert.Equal(3, closed);
		Play.NoErrors();
	}

	[Fact]
	public void BundleLauncherRunsTheAppOfAppJsonThenLoadsFromItsDataBundleUntilStopped()
	{
		Open(typeof(chocoBundleLoader));
		Assert.Contains("launch", GUI.Buttons);
		// The launch button is shown only once app.json has been read; the scene named by it
		// replaces the loader.
		Play.Do("click launch", "wait 0.5");
		Assert.Equal("Title", Engine.CurrentScene);
		// The full path first, then the name after the last '/'; a text is not in a placeholder bundle.
		var star = GM_BundleManager.Load<Texture2D>("ui/icons/star");
		Assert.Equal("ui/icons/star", star.name);
		Assert.Null(GM_BundleManager.Load<TextAsset>("credits"));
		GM_BundleManager.StopApplication();
		// A Unity object compares equal to null once destroyed, even though the reference is kept.
		Assert.True(star == null);	// unloaded with its bundle
		Assert.Null(GM_BundleManager.Load<Texture2D>("ui/icons/star"));
		Play.NoErrors();
	}

	[Fact]
	public void BundleLauncherWithoutAppJsonStaysOnLoading()
	{
		string json = Path.Combine(Application.streamingAssetsPath, "app.json");
		// Renamed rather than deleted so the finally block can restore it for the other tests.
		File.Move(json, json + ".off");
		try
		{
			Open(typeof(chocoBundleLoader));
			Play.Do("wait 1");
			Assert.Equal(new[] { "Loading..." }, GUI.Labels);
			Assert.Empty(GUI.Buttons);
			Assert.Equal("chocoBundleLoader", Engine.CurrentScene);
		}
		finally
		{
			File.Move(json + ".off", json);
		}
	}

	[Fact]
	public void TagsMapThroughTheTagFilesReloadOnRequestAndRejectAnUnknownTag()
	{
		Open(typeof(chocoI18N_Debug));
		// "reloadtags" (left by a run before) makes the next lookup read projectTags / chocoTags again, once.
		PlayerPrefs.SetInt("reloadtags", 1);
		Assert.Equal("Camera", chocoUtils.FindWithTag("MainCamera").name);
		Assert.False(PlayerPrefs.HasKey("reloadtags"));
		var go = GameObject.Find("txt_store_failed");
		go.SETTAG("Player");
		Assert.Equal("Player", go.TAG());
		Assert.Same(go, chocoUtils.FindGameObjectWithTag("Player"));
		Assert.Equal(new[] { go }, chocoUtils.FindGameObjectsWithTag("Player"));
		Assert.Equal("MainCamera", GameObject.Find("Camera").TAG());
		Assert.Throws<KeyNotFoundException>(() => chocoUtils.FindWithTag("Enemy"));
		// A rejected tag throws before anything changes, so the next line still sees "Player".
		Assert.Throws<KeyNotFoundException>(() => go.SETTAG("Enemy"));
		Assert.Equal("Player", go.tag);
	}

	[Fact]
	public void LanguageDebugMenuOpensWithTwoFingersAndRedrawsTheRegisteredTexts()
	{
		Open(typeof(chocoI18N_Debug));
		var text = GameObject.Find("txt_store_failed").GetComponent<TMPro.TextMeshPro>();
		Assert.Equal("The store is not available.\nPlease try again later.", text.text);
		Play.Do("click FR");
		Assert.Empty(GUI.Buttons);	// closed until two fingers touch
		Play.Do("touches 2", "click FR");
		Assert.Equal("La boutique n'est pas disponible.\nRéessayez plus tard.", text.text);
		Assert.Equal("Dalberix/Fonts/chocoFont_SDF", text.font.name);
		Play.Do("click DE");
		Assert.Equal(eCHOCO_LANGUAGE.DE, chocoI18N.GetLanguage());
		Assert.StartsWith("Der Store", text.text);
		Play.Do("click Exit");
		Assert.Empty(GUI.Buttons);
		chocoI18N.SetLanguage(eCHOCO_LANGUAGE.EN);
		Play.NoErrors();
	}

	[Fact]
	public void InputLockHoldsOneKeyAndTheDebugMenuBlocksChocoInputHitTests()
	{
		Open(typeof(chocoI18N_Debug));
		// The first Lock wins and stores its key under "choco_input"; any other key is refused
		// while it is held.
		Assert.True(chocoLockInput.Lock("email"));
		Assert.False(chocoLockInput.Lock("popup"));
		Assert.False(chocoLockInput.isUnlocked());
		Assert.True(chocoLockInput.isUnlockedForKey("email"));
		Assert.True(chocoLockInput.isLockedForKey("popup"));
		chocoLockInput.Unlock("popup");	// not the holder: ignored
		Assert.Equal("email", PlayerPrefs.GetString("choco_input"));
		chocoLockInput.Unlock("email");
		Assert.True(chocoLockInput.isUnlocked());
		Assert.False(PlayerPrefs.HasKey("choco_input"));

		var cam = Camera.main;
		var box = Scenes.Obj("box", 0.5f, 0, Scenes.Parts.Col, null, 0, 0.3f);
		box.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		Play.Do("press box");
		// All three hit tests must agree, so the same lambda shows them all passing before the
		// menu opens and after it closes.
		Func<bool> hit = () => chocoInput.Raycast(cam, out RaycastHit h) && h.collider.gameObject == box
			&& chocoInput.IsInCollider(cam, box.GetComponent<BoxCollider2D>()) && chocoInput.Raycast2D(cam, out RaycastHit2D h2);
		Assert.True(hit());
		// While the menu is open every hit test fails, even with the box still pressed.
		Play.Do("touches 2");	// the menu takes the input
		Assert.False(chocoInput.Raycast(cam, out _) || chocoInput.IsInCollider(cam, box.GetComponent<BoxCollider2D>()) || chocoInput.Raycast2D(cam, out _));
		Play.Do("click Exit");
		Assert.True(hit());
		Play.Do("release");
		Play.NoErrors();
	}

	[Fact]
	public void ColourTagsBecomeInlineColourCodesEachOfThem()
	{
		Open(typeof(chocoI18N_Debug));
		var mesh = Scenes.Obj("label", 0, 0, Scenes.Parts.Text).GetComponent<tk2dTextMesh>();
		mesh.SetColouredText("<color:255,0,0>Lan</color>gu<color:0,0,255>age</color>", new Color(0, 0.5f, 1));
		// The default colour (0, 0.5, 1) becomes 00, 7F (0.5 × 255 = 127.5), FF, with alpha FF. It
		// is written at the start and after every closing tag.
		Assert.Equal("^C007FFFFF^CFF0000FFLan^C007FFFFFgu^C0000FFFFage^C007FFFFF", mesh.CommittedText);
		Assert.True(mesh.inlineStyling);
		mesh.SetColouredText("plain", Color.black);
		Assert.Equal("plain", mesh.CommittedText);
		// 256 does not fit in a byte, so parsing the component throws.
		Assert.Throws<OverflowException>(() => mesh.SetColouredText("<color:256,0,0>x</color>", Color.black));
	}
}
