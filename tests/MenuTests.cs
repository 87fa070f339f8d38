/*
 * Plays the menu scene through the host's text commands (tap, wait, type, enter, back). It checks
 * the result by where panels sit, which renderers are enabled, which sprite names are set and what
 * the game's statics hold. Most tests start from Menu, which clears those statics and launches on
 * a fresh save folder prepared by Played. A test that checks a lasting choice launches a second
 * time on the same folder. The assembly runs its tests one at a time because they share the engine
 * and these statics.
 */
using System;
using System.IO;
using Dalberix;
using LittleMarketHost;
using MyProject.Common2;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the menu ("Title"), played through the host's commands.</summary>
public class MenuTests
{
	/// <summary>A save folder where the game has been launched before (help seen), or none.</summary>
	static string Played()
	{
		// Each call creates a new temporary folder, so no test sees another test's saves.
		Application.persistentDataPath = Directory.CreateTempSubdirectory("littlemarket").FullName;
		// Without this preference the launch counts as the first, and the help page opens by
		// itself, as HelpPagesStepForwardAndBackWithTheArrows relies on.
		PlayerPrefs.SetString("initDone", "initDone");
		return Application.persistentDataPath;
	}

	/// <summary>Launches the game with the menu's statics as a fresh process has them, and answers the ads offer.</summary>
	static string Menu(string saves = null)
	{
		// Statics outlive scenes in the one test process, so a value left by an earlier test would
		// otherwise carry into this launch.
		LittleMarket_globales2.move = LittleMarket_globales2.options = LittleMarket_globales2.nextlevel = 0;
		LittleMarket_globales2.musique_on_off = LittleMarket_globales2.state_tirette_menu = 0;
		LittleMarket_globales2.credits_en_cours = LittleMarket_globales2.credits_fini = 0;
		saves = Play.Start(saves ?? Played());
		// The one-second wait lets the ads offer come up, and btn_no declines it. The half second
		// lets it go before the test taps anything.
		Play.Do("wait 1", "tap btn_no", "wait 0.5");
		return saves;
	}

	static Vector3 At(string name) => GameObject.Find(name).transform.localPosition;
	static bool Shown(string name) => GameObject.Find(name).GetComponent<Renderer>().enabled;
	static string Sprite(string name) => GameObject.Find(name).GetComponent<tk2dSprite>().CurrentSprite;
	/// <summary>
	/// A panel counts as open when its local x is -1.099, within a thousandth. Closed panels sit
	/// elsewhere; the options bubble, for example, sits at x 4.
	/// </summary>
	static bool In(string panel) => Math.Abs(At(panel).x + 1.099f) < 0.001f;

	[Fact]
	public void OptionsPanelOpensAndClosesAndHoldsTheMenuWhileOpen()
	{
		Menu();
		Play.Do("tap options_little", "wait 1");
		Assert.True(In("bulle_options_little_choix"));
		// The fade behind an open panel is half transparent, checked to two decimals.
		Assert.Equal(0.5f, GameObject.Find("fade_sub_menu").GetComponent<tk2dSprite>().color.a, 2);
		// Taps on the games, the drawer and the back button do nothing while it is open.
		Play.Do("tap game1", "tap buttoneasyhard", "tap retour_game_little", "wait 1.5");
		Assert.Equal("Title", Engine.CurrentScene);
		// The drawer's x of 0.421 is its rest position, so the drawer tap was ignored.
		Assert.Equal(0.421f, At("tirette_menu_market").x, 3);
		Play.Do("tap retour_options", "wait 1");
		Assert.Equal(4f, At("bulle_options_little_choix").x, 3);
		// Closing the panel clears the options flag that held the menu.
		Assert.Equal(0, LittleMarket_globales2.options);
		Play.NoErrors();
	}

	[Fact]
	public void LanguageRowsSwitchTheMenuAtOnceAndTheChoiceOutlivesARestart()
	{
		string saves = Menu();
		Play.Do("tap options_little", "wait 1", "tap icone_langues", "wait 1", "tap collision_langue1", "wait 0.2");
		Assert.Equal("Langue", Play.Text("texte_choix_langue"));
		Assert.Equal("titre_fr", Sprite("titre_market"));
		Play.Do("tap collision_langue2", "wait 0.2", "tap retour_langues", "wait 1");
		Assert.Equal("Sprache", Play.Text("texte_choix_langue"));
		Assert.Equal("titre_de", Sprite("titre_littlemarket"));
		Assert.True(In("bulle_options_little_choix"));

		Menu(saves);
		Assert.Equal("Sprache", Play.Text("texte_choix_langue"));
		Assert.Equal("titre_de", Sprite("titre_market"));
		// The cursor band at row 2's height shows that the saved row is marked, not just the text.
		Assert.Equal(At("collision_langue2").y, At("bande_curseur").y);
		Play.NoErrors();
	}

	[Fact]
	public void TheDeviceLanguageIsReadOnlyOnTheFirstLaunch()
	{
		try
		{
			// The device language is set before the first launch on a fresh folder.
			Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "French");
			string saves = Menu();
			Assert.Equal("Langue", Play.Text("texte_choix_langue"));
			// The device now says German: the language stored at the first launch stays.
			Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", "German");
			Menu(saves);
			Assert.Equal("Langue", Play.Text("texte_choix_langue"));
			Assert.Equal("titre_fr", Sprite("titre_market"));
		}
		finally
		{
			// The variable is cleared in finally so that a failed assert can't leave French as the
			// device language for later tests.
			Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
		}
	}

	[Fact]
	public void MusicButtonStopsAndRestartsTheMusic()
	{
		Menu();
		Play.Do("tap options_little", "wait 1", "tap musique_little");
		Assert.False(LittleMarket_globales2.audio_Musique.isPlaying);
		// musique_non sits at x 1.085 while the music is off and moves out to x 3 when it plays
		// again.
		Assert.Equal(1.085f, At("musique_non").x, 3);
		Play.Do("tap musique_little");
		Assert.True(LittleMarket_globales2.audio_Musique.isPlaying);
		Assert.Equal(3f, At("musique_non").x, 3);
	}

	[Fact]
	public void AvatarAndNameAreSavedAndComeBackAfterARestart()
	{
		string saves = Menu();
		// No save yet: avatar 2 and "Emma".
		Play.Do("tap options_little", "wait 1", "tap icone_avatar", "wait 1");
		Assert.Equal("Emma", Play.Text("texte_name_little"));
		// The selection frame sits 0.02 to the right of the chosen avatar, so this pins avatar 2.
		Assert.Equal(At("client2").x + 0.02f, At("selection_avatar").x, 3);
		// Tapping clavier_little opens the keyboard, and type and enter fill it and close it
		// before the panel is left.
		Play.Do("tap client5", "tap clavier_little", "type Lucas", "enter", "tap retour_avatar", "wait 1");
		Assert.True(In("bulle_options_little_choix"));

		Menu(saves);
		Play.Do("tap options_little", "wait 1", "tap icone_avatar", "wait 1");
		Assert.Equal(5, LittleMarket_globales2.avatar);
		Assert.Equal(At("client5").x + 0.02f, At("selection_avatar").x, 3);
		Assert.Equal("Lucas", Play.Text("texte_name_little"));
		Play.NoErrors();
	}

	[Fact]
	public void TheKeyboardStartsFromTheNameAndKeepsTenCharacters()
	{
		Menu();
		Play.Do("tap options_little", "wait 1", "tap icone_avatar", "wait 1", "tap clavier_little");
		// The keyboard opens holding the current name, not empty.
		Assert.Equal("Emma", TouchScreenKeyboard.Current.text);
		Play.Do("type Maximilienne");
		// Maximilienne has 12 letters; the keyboard keeps the first 10, giving Maximilien.
		Assert.Equal("Maximilien", TouchScreenKeyboard.Current.text);
		Play.Do("enter");
		Assert.Equal("Maximilien", Play.Text("texte_name_little"));
		// Once done, a tap opens a new keyboard on the cut name.
		Play.Do("tap clavier_little");
		Assert.Equal("Maximilien", TouchScreenKeyboard.Current.text);
	}

	[Fact]
	public void CreditsScrollAndCloseByThemselvesOrOnATap()
	{
		Menu();
		Play.Do("tap options_little", "wait 1", "tap icone_credits", "wait 1");
		Assert.True(In("bulle_options_little_credits"));
		Assert.True(Shown("texte_credits"));
		float y = At("texte_credits").y;
		Play.Do("wait 1");
		// A higher y one second later shows the credits scrolling upward.
		Assert.True(At("texte_credits").y > y);
		// About 13 seconds in, the credits have ended by themselves and hidden their text.
		Play.Do("wait 12");
		Assert.True(In("bulle_options_little_choix"));
		Assert.False(Shown("texte_credits"));

		// Tapping retour_credits two seconds in ends them early.
		Play.Do("tap icone_credits", "wait 2", "tap retour_credits", "wait 1");
		Assert.True(In("bulle_options_little_choix"));
		Assert.False(Shown("texte_credits"));
		Assert.Equal(0, LittleMarket_globales2.credits_en_cours);
		Play.NoErrors();
	}

	[Fact]
	public void HelpPagesStepForwardAndBackWithTheArrows()
	{
		// A first launch opens page 1 by itself; only the forward arrow shows.
		Play.Start();
		Assert.True(In("bulle_options_little_aide1"));
		Assert.False(Shown("aide_flecheg"));
		// The back arrow is hidden on page 1, so tapping it leaves the page unchanged.
		Play.Do("tap aide_flecheg", "wait 1");
		Assert.True(In("bulle_options_little_aide1"));
		// Each forward tap moves one page, and page 4 is the last, where the forward arrow hides.
		for (int page = 2; page <= 4; page++)
		{
			Play.Do("tap aide_fleched", "wait 1");
			Assert.True(In("bulle_options_little_aide" + page));
		}
		Assert.False(Shown("aide_fleched"));
		// Back from the last page: the forward arrow is there again.
		Play.Do("tap aide_flecheg", "wait 1");
		Assert.True(In("bulle_options_little_aide3"));
		Assert.True(Shown("aide_fleched"));
		Play.Do("tap aide_flecheg", "wait 1", "tap aide_flecheg", "wait 1");
		Assert.True(In("bulle_options_little_aide1"));
		Assert.False(Shown("aide_flecheg"));
		Play.Do("tap retour_aide1", "wait 1");
		Assert.True(In("bulle_options_little_choix"));
		// Closing the help also hides the forward arrow.
		Assert.False(Shown("aide_fleched"));
		// The help icon opens page 1 again.
		Play.Do("tap icone_aide", "wait 1");
		Assert.True(In("bulle_options_little_aide1"));
		Assert.True(Shown("aide_fleched"));
		Play.NoErrors();
	}

	[Fact]
	public void FirstLaunchHelpComesOnceAndTheAdsWaitForIt()
	{
		// The ads (their offer, the "Stop Pub" button) start only once the help and the options are closed.
		string saves = Play.Start();
		Play.Do("wait 3");
		// Three seconds in, with help still open, btn stays on the x > 0 side. It ends at x < 0
		// only after help and options close and btn_no is tapped.
		Assert.True(At("btn").x > 0);
		Play.Do("tap retour_aide1", "wait 1", "tap retour_options", "wait 1", "tap btn_no", "wait 1");
		Assert.True(At("btn").x < 0);

		Menu(saves);
		// On the second launch help page 1 stays at its closed x of 4.
		Assert.Equal(4f, At("bulle_options_little_aide1").x, 3);
		Assert.False(Shown("aide_fleched"));
		Assert.Equal(0, LittleMarket_globales2.options);
	}

	[Fact]
	public void DrawerSlidesOutAndBack()
	{
		Menu();
		Play.Do("tap buttoneasyhard", "wait 1");
		// An x of -0.32 is the drawer's out position, and 0.421 is its rest position.
		Assert.Equal(-0.32f, At("tirette_menu_market").x, 3);
		Play.Do("tap buttoneasyhard", "wait 1");
		Assert.Equal(0.421f, At("tirette_menu_market").x, 3);
	}

	[Fact]
	public void EachGameStartsTheMarketInItsMode()
	{
		for (int mode = 0; mode < 3; mode++)
		{
			Menu();
			// A mode of -1 matches no game, so the later assert proves the tap set the mode.
			LittleMarket_globales2.Mode_Game = -1;
			Play.Do("tap game" + (mode + 1), "wait 0.3");
			// At 0.3 s the menu fade has begun, and the market scene is loaded by 1.8 s.
			Assert.True(GameObject.Find("fade_menu").GetComponent<tk2dSprite>().color.a > 0);
			Play.Do("wait 1.5");
			Assert.Equal("fruitsmarket", Engine.CurrentScene);
			Assert.Equal(mode, LittleMarket_globales2.Mode_Game);
		}
	}

	[Fact]
	public void BackButtonsLeaveForTheOuterMenu()
	{
		Menu();
		Play.Do("tap retour_game_little", "wait 1.5");
		Assert.True(Scenes.LeftForOuterMenu);

		// backtooxybul loads it only when the press and the release are both on it.
		Engine.Reset();
		Engine.LoadScene(Scenes.InstallComponent(typeof(LittleMarket_backtooxybul)));
		Play.Do("wait 0.1", "press LittleMarket_backtooxybul");
		// Moving the pointer off the button before release means the release misses it.
		Input.Move(new Vector3(10, 10, 0));
		Play.Do("release", "wait 0.5");
		Assert.False(Scenes.LeftForOuterMenu);
		// The music player it clicks through pauses and resumes at once.
		Play.Do("call LittleMarket_BGM.Pause");
		// Pause drops the BGM source's volume to 0, and Resume puts it back to 1.
		Assert.Equal(0f, GameObject.Find("BGM").GetComponent<AudioSource>().volume);
		Play.Do("call LittleMarket_BGM.Resume");
		Assert.Equal(1f, GameObject.Find("BGM").GetComponent<AudioSource>().volume);
		Play.Do("tap LittleMarket_backtooxybul", "wait 0.5");
		// With press and release both on the button, the outer menu scene loads.
		Assert.Equal("oxybulmenu", Engine.CurrentScene);
		Play.NoErrors();
	}

	[Fact]
	public void TheBackKeyQuits()
	{
		Menu();
		Assert.False(Engine.QuitRequested);
		// On the menu the back key asks the engine to quit.
		Play.Do("back");
		Assert.True(Engine.QuitRequested);
	}
}
