using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Dalberix;
using LittleMarketHost;
using MyProject.Common2;
using UnityEngine;
using Xunit;

/// <summary>Ads, the "remove ads" purchase, popups, child gate, plug-in GUI, push, analytics.</summary>
public class AdsTests
{
	/// <summary>
	/// Replaced on every Menu call and by the analytics test. Log and Count therefore see only the
	/// newest launch, not earlier launches in the same test.
	/// </summary>
	static StringWriter s_Log;
	static string Log => s_Log.ToString();
	/// <summary>
	/// Regex.Escape makes the brackets in "[ads] ..." literal. The count covers every occurrence
	/// anywhere in the log, not just whole lines.
	/// </summary>
	static int Count(string line) => Regex.Matches(Log, Regex.Escape(line)).Count;
	static chocoPub Pub => chocoPub.GetInstance();
	static bool Active(string name) => GameObject.Find(name) != null;
	static string PopupText(string popup) => chocoUtils.FindInChildren(GameObject.Find(popup), "txt_msg").GetComponent<TMPro.TextMeshPro>().text;
	/// <summary>
	/// Trimming removes the '\r' that WriteLine leaves before each '\n'. Lines keep their log
	/// order, so Last() is the newest.
	/// </summary>
	static string[] Lines(string prefix) => Log.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();

	/// <summary>
	/// A launch after the first one (help done) in a fresh process: ads not started, the offer not
	/// shown, the store not initialised and nothing owned unless the test marks it.
	/// </summary>
	static string Menu(string saves = null)
	{
		// The last run's chocoPub is destroyed with its engine but still listens to the ad network.
		if (!ReferenceEquals(chocoPub.s_Instance, null))
			chocoPub.s_Instance.chocoPub_Close();
		// These private statics survive from one test to the next in the same process. Reflection
		// sets them back so each launch starts with the store uninitialised and the offer popup
		// not yet shown.
		const BindingFlags S = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(LittleMarket_init_market).GetField("s_bInitDone", S).SetValue(null, false);
		typeof(chocoPub).GetField("m_bPopupDisplayed", S).SetValue(null, false);
		Unibiller.ResetForTest();
		LittleMarket_globales2.options = 0;
		LittleMarket_globales2.move = 0;
		LittleMarket_home.nb_touch = 0;
		// With no folder given, the run gets a new empty one and "initDone" is set, so it is
		// treated as a later launch with the help already seen. Passing an earlier folder back in
		// models a restart.
		if (saves == null)
		{
			Application.persistentDataPath = saves = Directory.CreateTempSubdirectory("littlemarket").FullName;
			PlayerPrefs.SetString("initDone", "initDone");
		}
		// Set before Play.Start so the launch's own output is captured from its first line.
		Console.SetOut(s_Log = new StringWriter());
		Play.Start(saves);
		return saves;
	}

	[Fact]
	public void AdsStartOnceBannerInMenuOnlyInterstitialsAfterPayingAndFromHome()
	{
		Menu();
		Play.Do("tap btn_no", "wait 2");
		// The banner appears only once the offer popup has been answered.
		Assert.Contains("[ads] banner created BottomCenter", Log);
		Play.Do("tap game2", "wait 4");
		Assert.Equal("fruitsmarket", Engine.CurrentScene);
		Assert.Contains("[ads] banner hidden", Log);
		// List 1 (3 apples, 5 carrots) paid by card. The game shows GAME_OVER only for a list paid at
		// unlock step 1 (LittleMarket_retourmonaie.Update, index_unloker == 1), the second list of a new player: start at that step.
		LittleMarket_globales2.index_unloker = 1;
		// Three apples go on the scale first. The loop below adds the five carrots.
		Play.Do("drag elem0 balance1", "drag elem0 balance1", "drag elem0 balance1", "wait 1", "tap big_caba", "wait 2");
		for (int i = 0; i < 5; i++)
			Play.Do("drag elem4 balance1");
		Play.Do("wait 1", "tap big_caba", "wait 3", "drag cartebleue mainouverte", "wait 1");
		// Exactly one interstitial follows the card payment at unlock step 1.
		Assert.Equal(1, Count("[ads] interstitial shown"));
		// The reward at step 1 is a stall, chained with its first good: two taps.
		Play.Do("wait 3", "tap cercle", "wait 1", "tap cercle", "wait 3");
		// Home: the BACK ad is up, the market waits for it to go before the menu.
		Play.Do("tap home", "wait 1", "tap home", "wait 1");
		// Log still covers the whole test, so 2 means the home button added one more. Because of
		// that ad, the scene does not change yet.
		Assert.Equal(2, Count("[ads] interstitial shown"));
		Assert.True(Pub.Interstitial_isVisible());
		Assert.Equal("fruitsmarket", Engine.CurrentScene);
		Play.Do("wait 3");
		Assert.Equal("Title", Engine.CurrentScene);
		// Back in the menu, the newest banner line is either the old banner shown again or a new
		// one created.
		Assert.Matches("banner (shown|created)", Lines("[ads] banner").Last());
		// Started once: push and the offer only on the first pass through the menu.
		Assert.Equal(1, Count("[push] config"));
		Assert.Equal(1, Count("open popup_chocopub_msg"));
		Play.NoErrors();
	}

	[Fact]
	public void PopupAnswersThroughItsCallbackAndBlocksTheMenuBehind()
	{
		Menu();
		Assert.True(chocoPopupManager.GetInstance().IsOpen());
		Assert.Equal("Remove the ads?", PopupText("popup_chocopub_msg"));
		Play.Do("tap game1", "wait 2");
		Assert.Equal("Title", Engine.CurrentScene);
		Play.Do("tap btn_no", "wait 1");
		Assert.False(chocoPopupManager.GetInstance().IsOpen());
		// Answering no stores 1 under s_ChocoPubPopup and opens no store.
		Assert.Equal(1, PlayerPrefs.GetInt("s_ChocoPubPopup"));
		Assert.DoesNotContain("[store]", Log);
		Play.Do("tap game1", "wait 2");
		Assert.Equal("fruitsmarket", Engine.CurrentScene);
		Play.NoErrors();
	}

	[Fact]
	public void RemoveAdsFromTheButtonOrTheOfferRestoresThenBuysAndStaysUnpaid()
	{
		Menu();
		Play.Do("tap btn_yes", "wait 3");
		Assert.Contains("[store] purchase Stop Pub: not paid", Log);
		Play.Do("wait 1");
		Assert.True(Active("btn"));
		Play.Do("tap btn", "wait 1");
		Assert.True(Active("popup_wait"));
		Play.Do("wait 3");
		Assert.False(chocoPopupManager.GetInstance().IsOpen());
		// Each time: restore first, then the purchase, which the store declines.
		Assert.Equal(new[] { "[store] restore: 0 item(s) restored", "[store] purchase Stop Pub: not paid", "[store] restore: 0 item(s) restored",
			"[store] purchase Stop Pub: not paid" }, Lines("[store] ").Where(l => !l.Contains("ready")));
		Assert.False(Pub.isStopped());
		Assert.True(Active("btn"));
		Assert.DoesNotContain("[ads] banner destroyed", Log);
		Play.NoErrors();

		// A scene without the button: asking for it gives an idle one.
		Engine.Reset();
		// A scene holding only chocoAnalytics, so no remove-ads button exists in it.
		Engine.LoadScene(Scenes.InstallComponent(typeof(chocoAnalytics)));
		Play.Do("call chocoPub_Button.GetInstance", "wait 0.1");
		Assert.False(Active("chocoPub_Button"));
		Play.NoErrors();
	}

	[Fact]
	public void OwnedStopPubStopsBannerInterstitialButtonAndPush()
	{
		string saves = Menu();
		Play.Do("tap btn_no", "wait 2");
		// Marked owned only after the menu is up, so the button's restore finds one item and no
		// purchase is made.
		Unibiller.MarkOwnedForTest("Stop Pub");
		Play.Do("tap btn", "wait 3");
		Assert.Contains("[store] restore: 1 item(s) restored", Log);
		Assert.DoesNotContain("[store] purchase", Log);
		// The stop takes effect only when the success popup is acknowledged with btn_ok.
		Assert.False(Pub.isStopped());
		Assert.Equal(chocoI18N.GetTextWithKey(chocoI18N.GetCommonPrefix(), "INAPP_MSG_SUCCES_RESTORE"),
			PopupText("popup_ok"));
		Play.Do("tap btn_ok", "wait 2");
		Assert.True(Pub.isStopped());
		Assert.Contains("[ads] banner destroyed", Log);
		Assert.False(Active("chocoPub_Button"));
		// Once stopped, both calls must do nothing. No "shown" or "created TopCenter" line may
		// follow.
		Pub.Interstitial_Show("GAME_OVER");
		Pub.Banner_Show(eChocoPub_BannerPosition.TOPCENTER);
		Play.Do("wait 1");
		Assert.DoesNotContain("[ads] interstitial shown", Log);
		Assert.DoesNotContain("[ads] banner created TopCenter", Log);

		// After a restart: no ads, no offer, no button, no push.
		Menu(saves);
		Assert.False(chocoPopupManager.GetInstance().IsOpen());
		Assert.False(Active("chocoPub_Button"));
		// This Log is the restart's alone, so it must hold no ad or push line at all.
		Assert.DoesNotMatch(@"\[(ads|push)\]", Log);
		Assert.Null(GameObject.Find("Choco_Push"));
		Play.NoErrors();
	}

	[Fact]
	public void InterstitialScenariosBackEveryFourthGameOverAlways()
	{
		Menu();
		Play.Do("tap btn_no", "wait 2");
		int shown = 0;
		string seen = "";
		foreach (string scenario in new[] { "BACK", "BACK", "BACK", "BACK", "BACK", "BACK", "GAME_OVER", "GAME_OVER", "GAME_OVER" })
		{
			Pub.Interstitial_Show(scenario);
			Play.Do("wait 3");
			seen += Count("[ads] interstitial shown") > shown ? "+" : "-";
			shown = Count("[ads] interstitial shown");
		}
		Assert.Equal("+---+-+++", seen);
		Play.NoErrors();
	}

	[Fact]
	public void PurchaseWaitTimesOutAfter60SecondsWithTheStoreFailedPopup()
	{
		Menu();
		Play.Do("tap btn_no", "wait 2");
		bool? result = null;
		// result stays null until the user answers the final popup.
		Pub.StopPub(ok => result = ok);
		// The store goes silent: it initialises but tells no one.
		Unibiller.ResetForTest();
		// At 59 s the wait popup is still up. By 63 s the 60 s limit has passed and the failure
		// popup replaces it.
		Engine.Run(59);
		Assert.True(Active("popup_wait"));
		Assert.True(chocoInapp_Manager.GetInstance().isBusy());
		Assert.Null(result);
		Engine.Run(4);
		Assert.Equal(chocoI18N.GetTextWithKey(chocoI18N.GetCommonPrefix(), "INAPP_MSG_STORE_FAILED"),
			PopupText("popup_ok"));
		Assert.Null(result);
		Play.Do("tap btn_ok", "wait 1");
		Assert.False(result);
		Assert.False(chocoInapp_Manager.GetInstance().isBusy());
		Assert.False(Pub.isStopped());
		Play.NoErrors();
	}

	[Fact]
	public void ChildGateMakesTheMenuIgnoreTaps()
	{
		Menu();
		Play.Do("tap btn_no", "wait 2");
		// While the gate is up, none of the three taps may change an option, move the menu tab or
		// start a game. "click Cancel" closes the gate.
		chocoChildSecurity.ShowChildSecurity();
		Play.Do("tap options_little", "tap buttoneasyhard", "tap game1", "wait 2");
		Assert.Equal(0, LittleMarket_globales2.options);
		Assert.Equal(0, LittleMarket_globales2.state_tirette_menu);
		Assert.Equal("Title", Engine.CurrentScene);
		Assert.DoesNotContain("[store]", Log);
		Play.Do("click Cancel", "tap game1", "wait 2");
		Assert.False(chocoChildSecurity.IsVisible());
		Assert.Equal("fruitsmarket", Engine.CurrentScene);
		Play.NoErrors();
	}

	[Fact]
	public void PluginGuiHiddenInGameAndOptionsShownInMenu()
	{
		Menu();
		// Calls keeps the latest 1000 calls, so the last showGUI entry is the current state.
		Func<string> gui = () => AndroidJavaObject.Calls.Last(c => c.Contains("showGUI"));
		Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.Contains("showGUI"));
		Play.Do("tap btn_no", "wait 2");
		Assert.Equal("chocoUnityPlayerActivity.showGUI(True)", gui());
		Play.Do("tap options_little", "wait 1");
		Assert.Equal("chocoUnityPlayerActivity.showGUI(False)", gui());
		Play.Do("tap retour_options", "wait 1");
		Assert.Equal("chocoUnityPlayerActivity.showGUI(True)", gui());
		Play.Do("tap game1", "wait 2");
		Assert.Equal("chocoUnityPlayerActivity.showGUI(False)", gui());
		Play.NoErrors();
	}

	[Fact]
	public void PushAsksOnTheSetLaunchAndRegistersOnce()
	{
		string saves = Directory.CreateTempSubdirectory("littlemarket").FullName;
		Application.persistentDataPath = saves;
		PlayerPrefs.SetString("initDone", "initDone");
		// The saved launch count and ALERT|SOUND flags decide the launch on which push asks. The
		// first Menu below stays silent and the second shows the alert.
		PlayerPrefs.SetInt("push_ios_launchcount", 2);
		PlayerPrefs.SetInt("push_notifflags", (int)(eChocoPush_NotificationFlags.ALERT | eChocoPush_NotificationFlags.SOUND));
		Menu(saves);
		Assert.DoesNotContain("[alert]", Log);
		Menu(saves);
		Assert.Contains("[alert] Notification", Log);
		var batch = GameObject.Find("Choco_Push").GetComponent<Batch.BatchPlugin>();
		Assert.True(batch.Push.Registered);
		// The saved flags are carried over to the Android notification type.
		Assert.Equal(Batch.AndroidNotificationType.Alert | Batch.AndroidNotificationType.Sound, batch.Config.AndroidPushNotificationType);
		Menu(saves);
		Assert.DoesNotContain("[alert]", Log);
		// The third launch builds a new Choco_Push whose plug-in has not registered, and it shows
		// no alert.
		Assert.False(GameObject.Find("Choco_Push").GetComponent<Batch.BatchPlugin>().Push.Registered);
		Play.NoErrors();
	}

	[Fact]
	public void AnalyticsBootEventReachesTheStandIn()
	{
		Engine.Reset();
		Console.SetOut(s_Log = new StringWriter());
		Engine.LoadScene(Scenes.InstallComponent(typeof(chocoAnalytics)));
		Engine.Run(0.1f);
		// One boot event only, in the "android" category, with value 0.
		Assert.Equal(new[] { "android/Bootup/bootup_nb/0" }, UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV3>().Events);
		Assert.Contains("[analytics] Bootup productName=", Log);
		Play.NoErrors();
	}

	/// <summary>The Norlatro ad alone, as `-- chocoPub_Norlatro` runs it: initialised with the key, then loaded.</summary>
	static void Norlatro(string key)
	{
		Engine.Reset();
		// The component is looked up by name and installed alone in an empty scene.
		Engine.LoadScene(Scenes.InstallComponent(Scenes.FindComponent("chocoPub_Norlatro")));
		Play.Do("call chocoPub_Norlatro.Initialize " + key, "call chocoPub_Norlatro.LoadAd", "wait 1");
	}

	[Fact]
	public void NorlatroAdLoadsFromTheAdServiceAndPassesClickAndCloseToItsListenerAndNoCampaignIsFalse()
	{
		// Starts the local ad service that the Norlatro ad requests its campaign from.
		Assert.NotNull(Program.StartAdServer());
		// Counts the Java calls made on the NorlatroMopubEvents class. Log keeps only the part
		// after the last dot of the class name.
		Func<string, int> events = e => AndroidJavaObject.Calls.Count(c => c == "NorlatroMopubEvents." + e);
		Norlatro("KEY1");
		// A tap on the shown web view is reported as an ad click. The back key asks the view to
		// close, which is passed on as onAdClosedEvent.
		Play.Do("call chocoPub_Norlatro.ShowAd", "tap webview", "wait 1", "call chocoPub_Norlatro.ShowAd", "back", "wait 5");
		// Loaded once, when its page is in; no time-out after it.
		Assert.Equal((1, 0, 1, 1), (events("onAdLoadedEvent(True)"), events("onAdLoadedEvent(False)"), events("onAdClickedEvent()"), events("onAdClosedEvent()")));
		// AdServer answers an empty key with StatusCode 1, so the only Norlatro event is a failed
		// load.
		Norlatro("\"\"");
		Assert.Equal(new[] { "NorlatroMopubEvents.onAdLoadedEvent(False)" }, AndroidJavaObject.Calls.Where(c => c.StartsWith("NorlatroMopubEvents.")));
		Play.NoErrors();
	}
}
