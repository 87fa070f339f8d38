/*
 * Tests of the market scene, driven through the host's command layer. Each test calls Market,
 * which clears the static round state and starts the game on either a new temporary save folder or
 * a given one, then walks from the title to one of the three modes. The test then issues taps,
 * drags and waits through Play.Do and checks positions, renderer visibility, text meshes, sprites
 * and the static fields of LittleMarket_globales2. All of that state is static and shared by every
 * test in the process, so it only holds up because the assembly turns off parallel test runs.
 */
using System.IO;
using System.Linq;
using MyProject.Common2;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the market ("fruitsmarket") in its three modes, played through the host's commands.</summary>
public class MarketTests
{
	/// <summary>The market opened from the menu (game1..3 = modes 0..2) with a fresh process's round flags; no folder: a first visit.</summary>
	internal static string Market(string game, string saves = null)
	{
		// Static fields keep whatever an earlier test left in them. Every round flag is zeroed
		// here so that, for example, a leftover fl_payer or gagne cannot carry an open till or a
		// win into the next test.
		LittleMarket_globales2.Flags = LittleMarket_globales2.move = LittleMarket_globales2.popup = LittleMarket_globales2.options = 0;
		LittleMarket_globales2.liste = LittleMarket_globales2.assez = LittleMarket_globales2.fl_payer = LittleMarket_globales2.fl_pickup = 0;
		LittleMarket_globales2.panier = LittleMarket_globales2.force_payer = LittleMarket_globales2.force_lister = LittleMarket_globales2.gagne = 0;
		LittleMarket_globales2.test_monnaie = LittleMarket_globales2.fl_porte_monnaie = LittleMarket_globales2.pick = LittleMarket_globales2.caisse = 0;
		// The pickup index starts at -1 rather than 0, so it is set back to that value.
		LittleMarket_createboxes.mypickup = -1;
		LittleMarket_payer.nb_touch = LittleMarket_home.nb_touch = 0;
		// With no folder given, a new temporary folder is assigned and the initDone preference is
		// written. Play.Start then receives this same folder and does not make another one.
		if (saves == null)
		{
			Application.persistentDataPath = Directory.CreateTempSubdirectory("littlemarket").FullName;
			PlayerPrefs.SetString("initDone", "initDone");
		}
		// Play.Start resets the engine and returns the folder it used. Market hands that folder
		// back so a later call can restart on the same saves.
		saves = Play.Start(saves ?? Application.persistentDataPath);
		// btn_no answers the first prompt, then the menu entry opens the mode. The waits give each
		// scene change time to finish before the scene name is checked.
		Play.Do("wait 1", "tap btn_no", "wait 1", "tap " + game, "wait 3");
		Assert.Equal("fruitsmarket", Engine.CurrentScene);
		return saves;
	}

	/// <summary>n goods of crate elemK dragged onto the scale.</summary>
	static void Drop(int k, int n) => Play.Do(Enumerable.Repeat("drag elem" + k + " balance1", n).ToArray());

	/// <summary>
	/// Uses local position, so values are relative to the object's parent.
	/// </summary>
	static Vector3 At(string name) => GameObject.Find(name).transform.localPosition;
	/// <summary>
	/// A missing object counts as hidden because the null-conditional turns the comparison false.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name)?.GetComponent<Renderer>().enabled == true;
	static string Key(string key) => LittleMarket_languagetreatment.GetTextWithKey(key);
	/// <summary>
	/// Counts how many of the list lines textcroix1 through textcroix60 are currently drawn.
	/// </summary>
	static int Lines => Enumerable.Range(1, 60).Count(k => Shown("textcroix" + k));

	[Fact]
	public void TheFruitStallIsOpenAtFirstALockedStallSaysSoAndAnOpenOneSwapsMerchantAndGoods()
	{
		Market("game1");
		Assert.Equal("marchand1", LittleMarket_globales2.MARCHAND.name);
		// Goods 0-5 lie in crates; the locked ones stay at the back, at the origin.
		Assert.All(Enumerable.Range(0, 15), i => Assert.Equal(i < 6, At("elem" + i).x != 0 || At("elem" + i).y != 0));
		// The second stall starts locked, so tapping its tab only shows the locked message and
		// state_game stays at 1.
		Play.Do("tap tab2", "wait 0.5");
		Assert.Equal(Key("SELLER_locked"), Play.Text("textbulle"));
		Assert.Equal(1, LittleMarket_globales2.state_game);

		// The second stall is opened by writing the unlock array directly rather than by earning a
		// reward.
		LittleMarket_globales2.valide_marchands[1] = 1;
		Play.Do("wait 3", "tap tab2", "wait 1");
		Assert.Equal(2, LittleMarket_globales2.state_game);
		// After the swap, marchand3 stands in the middle at x = -1, marchand1 has slid off past
		// -2.4, and crate elem3 shows a butcher's good.
		Assert.Equal(-1f, At("marchand3").x, 3);
		Assert.True(At("marchand1").x < -2.4f);
		Assert.Equal("b_saucisse", GameObject.Find("elem3").GetComponent<tk2dSprite>().CurrentSprite);
		// Back to the fruits, then the same stall again: one merchant, in its place.
		Play.Do("tap tab1", "wait 1", "tap tab1", "wait 1");
		Assert.Equal(-1f, At("marchand1").x, 3);
		Assert.True(At("marchand3").x < -2.4f);
		// The open stall's tab stays where it is, with nothing left sliding it.
		Assert.Equal(0.64f, At("tab1").x, 3);
		// Play.Running names each running coroutine by its outer method, so no MoveTab entry means
		// no tab is still sliding.
		Assert.DoesNotContain(Play.Running(), n => n.Contains("MoveTab"));
		Play.NoErrors();
	}

	[Fact]
	public void WeighingAddsOneUnitPerGoodOfOneKindAndTakingOneOffTakesItsWeight()
	{
		Market("game1");
		// Press and release are sent separately so the good's spoken name can be checked while it
		// is still held.
		Play.Do("press elem0");
		Assert.EndsWith("m_pomme_en", LittleMarket_globales2.audio_Sounds.clip.name);
		Play.Do("release balance1");
		Assert.NotNull(GameObject.Find("fruits_0"));
		// One apple weighs 150 g. Seven weigh 1050 g, which is shown in kilos with three decimals.
		Assert.Equal("150 g", Play.Text("textpoids"));
		Drop(0, 6);
		Assert.Equal("1.050 kg", Play.Text("textpoids"));
		// A pear is not added to apples.
		Drop(3, 1);
		// The pear is refused, so no eighth scale object appears and the weight stays the same.
		Assert.Null(GameObject.Find("fruits_7"));
		Assert.Equal("1.050 kg", Play.Text("textpoids"));
		// Dropping a scale item on the avatar removes it: 1050 - 150 = 900 g.
		Play.Do("drag fruits_0 avatar");
		Assert.Equal("900 g", Play.Text("textpoids"));
		Play.NoErrors();
	}

	[Fact]
	public void TheBagSendsTheScaleToTheBasketAndAddsAPricedLineAndClearsTheLastLoadWhateverItsGaps()
	{
		Market("game1");
		Drop(0, 3);
		// Three apples minus one leaves 300 g. At 0.30 £ per apple that gives 0.60 £, and the two
		// basket objects toto1 and toto2 stand for the two goods.
		Play.Do("drag fruits_0 avatar", "tap caba", "wait 2");
		Assert.Equal(new[] { "toto1", "toto2" }, Engine.Objects().Where(o => o.name.StartsWith("toto")).Select(o => o.name).OrderBy(n => n));
		Assert.Equal("----0.60 £----", Play.Text("Textprix"));
		Assert.Equal("0.60 £", Play.Text("prixcaisse"));
		// The next load replaces the whole basket: the carrots land there, no apple is left.
		Drop(4, 2);
		Play.Do("tap caba", "wait 2");
		var basket = Engine.Objects().Where(o => o.name.StartsWith("toto")).ToList();
		Assert.Equal(2, basket.Count);
		// Positions are rounded to two decimals before comparing, so small float drift does not
		// fail the test.
		Assert.All(basket, o => Assert.Equal(("m_carotte", 0.79f), (o.GetComponent<tk2dSprite>().CurrentSprite, (float)System.Math.Round(o.transform.position.x, 2))));
		Play.NoErrors();
	}

	[Fact]
	public void TheBasketListOpensScrollsLosesALineWithItsPriceAndCloses()
	{
		Market("game1");
		// Three loads are bagged one after another: two apples (0.60 £), two of crate 1 (1.00 £)
		// and two carrots (0.20 £), 1.80 £ in all.
		foreach (int k in new[] { 0, 1, 4 })
		{
			Drop(k, 2);
			Play.Do("tap caba", "wait 2");
		}
		Play.Do("tap panierback", "wait 1");
		Assert.Equal(-1.401f, At("listegauche").x, 3);
		Assert.Equal(3, Lines);
		Play.Do("drag textcroix3 textcroix1");
		Assert.True(At("liste").y > -18.3f);
		Play.Do("press scroll_haut", "wait 1", "release");
		Assert.Equal(-18.43f, At("liste").y, 3);
		Play.Do("press scroll_bas", "wait 0.5", "release", "press scroll_haut", "wait 1", "release");
		// Removing the second line takes off its 1.00 £, leaving 0.80 £. The carrots move up into
		// the second line.
		Play.Do("tap croix2", "wait 0.5");
		Assert.Equal(("200 g  0.20 £", "0.80 £", "----0.80 £----"), (Play.Text("textcroix2"), Play.Text("prixcaisse"), Play.Text("Textprix")));
		Play.Do("tap retourliste", "wait 1");
		Assert.Equal(-0.244f, At("listegauche").x, 3);
		Play.NoErrors();
	}

	[Fact]
	public void ListLinesSpeakTheirGoodAndInHardModeTheListIsLostAfterFiveLooksUntilARetry()
	{
		Market("game2");
		// Tapping a list line plays the good's name first. The weight clip follows after the wait.
		Play.Do("tap iconeliste", "wait 1", "tap article0");
		Assert.EndsWith("m_pomme_en", LittleMarket_globales2.audio_Sounds.clip.name);
		Play.Do("wait 2");
		Assert.EndsWith("poids_450_en", LittleMarket_globales2.audio_Sounds.clip.name);

		Market("game3");
		// In the hard mode the counter shows the looks left after each one: 4, 3, 2, 1, 0 over
		// five looks.
		for (int i = 4; i >= 0; i--)
		{
			Play.Do("tap iconeliste", "wait 1");
			Assert.Equal(4, Lines);
			Assert.Equal(i + " x", Play.Text("texteiconeliste"));
			Play.Do("tap retourliste", "wait 1");
		}
		// A sixth look shows an empty list and the retry button. The retry sets the counter back
		// to 5 and clears the fade.
		Play.Do("tap iconeliste", "wait 1");
		Assert.Equal(0, Lines);
		Assert.True(Shown("iconeliste2"));
		Play.Do("tap iconeliste2", "wait 2");
		Assert.False(Shown("iconeliste2"));
		Assert.Equal("5 x", Play.Text("texteiconeliste"));
		Assert.Equal(0f, GameObject.Find("spritefade").GetComponent<tk2dSprite>().color.a);
		Play.Do("tap iconeliste", "wait 1");
		Assert.Equal(4, Lines);
		// The crates keep their ticks after the retry: the list's exact weight ticks its good.
		Play.Do("tap retourliste", "wait 1");
		// Seven apples make 1.050 kg, the hard list's exact weight, so exactly one crate gets its
		// tick.
		Drop(0, 7);
		Assert.Single(Enumerable.Range(1, 15), k => Shown("paneauvalide" + k));
		Play.NoErrors();
	}

	[Fact]
	public void TheTillOpensOnTheSecondTapTakesCoinsGivesOneBackEndsOnTheExactSumOrIsLeftUnpaid()
	{
		Market("game1");
		// With nothing bagged, tapping the till twice does not open it.
		Play.Do("tap payer", "tap payer", "wait 1");
		Assert.Equal(0, LittleMarket_globales2.fl_payer);
		Drop(0, 3);
		Play.Do("tap caba", "wait 2", "tap payer", "wait 0.5", "tap payer", "wait 1");
		Assert.Equal(-0.72f, At("mainouverte").x, 2);
		// The till stands beside the scale, frame after frame.
		Vector3 till = GameObject.Find("caisse").transform.position - GameObject.Find("balance1").transform.position;
		// The till's offset from the scale is checked after frames have run, so the till has to
		// follow the scale rather than stay where it was placed.
		Assert.Equal((0.37f, -0.17f), ((float)System.Math.Round(till.x, 2), (float)System.Math.Round(till.y, 2)));
		Play.Do("drag piece50 mainouverte", "drag piece10 mainouverte");
		Assert.Equal("0.60 £", Play.Text("totaldollars"));
		// Sending the 10 back to the purse leaves 0.50 £ given and 0.40 £ still owed on 0.90 £.
		// Four more 10 coins then settle the sum exactly.
		Play.Do("drag piecefree101 portemonaie");
		Assert.Equal(("0.50 £", "0.40 £"), (Play.Text("totaldollars"), Play.Text("prixmarchandises")));
		Play.Do("drag piece10 mainouverte", "drag piece10 mainouverte", "drag piece10 mainouverte", "drag piece10 mainouverte");
		Assert.Equal(Key("SELLER_payment_bye"), Play.Text("textbulle"));
		// Mode 0 goes on with a new round: empty basket, nothing to pay.
		Play.Do("wait 4");
		Assert.Equal("0.00 £", Play.Text("prixcaisse"));
		Assert.DoesNotContain(Engine.Objects(), o => o.name.StartsWith("toto"));
		Assert.Equal(0, LittleMarket_globales2.fl_payer);

		Drop(1, 1);
		// One leek, 0.50 £, is bagged and the till is closed with retour. The sum stays owed,
		// fl_payer returns to 0 and the hand slides back off screen.
		Play.Do("tap caba", "wait 2", "tap payer", "wait 0.5", "tap payer", "wait 1", "tap retour", "wait 1");
		Assert.Equal((0, "0.50 £"), (LittleMarket_globales2.fl_payer, Play.Text("prixcaisse")));
		Assert.Equal(-2.5f, At("mainouverte").x, 2);
		Play.NoErrors();
	}

	[Fact]
	public void AListPaidByCardBringsTheRewardsThenTheNextListAndTheUnlocksOutliveARestart()
	{
		string saves = Market("game2");
		Drop(0, 3);
		// Two bag taps, one for the apples and one for the carrots, are followed by the check that
		// the till is open.
		Play.Do("tap big_caba", "wait 3");
		Drop(4, 5);
		Play.Do("tap big_caba", "wait 3");
		Assert.Equal(1, LittleMarket_globales2.fl_payer);
		Play.Do("drag cartebleue mainouverte", "wait 4");
		Assert.True(Shown("cercle"));
		Assert.Equal(Key("GOODS_m_orange"), Play.Text("texticone"));
		Assert.Equal("m_orange", GameObject.Find("newicone").GetComponent<tk2dSprite>().CurrentSprite);
		// Closing the reward moves the game to list 2. Crate elem6 is no longer at the origin, so
		// a seventh good now stands in a crate.
		Play.Do("tap cercle", "wait 4");
		Assert.False(Shown("cercle"));
		Assert.Equal(2, LittleMarket_globales2.str[LittleMarket_globales2.premiere].id);	// list 2: bananas first
		Assert.NotEqual(Vector3.zero, At("elem6"));
		// The next list begins at the fruit stall, whose tab is still out.
		Assert.DoesNotContain(Play.Running(), n => n.Contains("MoveTab"));

		// The restart reuses the saves, so the list and the filled crate have to come back from
		// disk.
		Market("game2", saves);
		Assert.Equal(2, LittleMarket_globales2.str[LittleMarket_globales2.premiere].id);
		Assert.NotEqual(Vector3.zero, At("elem6"));
		Play.NoErrors();
	}

	[Fact]
	public void HomeSlidesOutOnTheFirstTapBackOnATapElsewhereAndFadesToTheMenuOnTheSecond()
	{
		Market("game1");
		Play.Do("tap home", "wait 1");
		// The first tap slides the home button to -1.35. A tap anywhere else slides it back to
		// -1.2.
		Assert.Equal(-1.35f, At("home").x, 3);
		Play.Do("tap avatar", "wait 1");
		Assert.Equal(-1.2f, At("home").x, 3);
		// The second tap fades out and, once the BACK ad is gone (AdsTests), goes back to the menu.
		Play.Do("tap home", "wait 1", "tap home", "wait 0.5");
		Assert.True(GameObject.Find("spritefade_general").GetComponent<tk2dSprite>().color.a > 0);
		Play.Do("wait 5");
		Assert.Equal("Title", Engine.CurrentScene);
		Play.NoErrors();
	}

	// ---- rules the jobs rest on ----

	[Fact]
	public void OnlyTheExactListWeightTicksAGoodAndABoughtGoodIsNotTickedAgain()
	{
		// Six apples, minus one, plus one gives 900 g, not the list's 1050 g, so assez stays 0.
		// Two more reach the exact weight.
		Market("game3");	// hard list 1: 7 apples = 1.050 kg
		Drop(0, 6);
		Play.Do("drag fruits_0 avatar");
		Drop(0, 1);
		Assert.Equal("900 g", Play.Text("textpoids"));
		Assert.Equal(0, LittleMarket_globales2.assez);
		Drop(0, 2);
		Assert.Equal("1.050 kg", Play.Text("textpoids"));
		Assert.Equal(1, LittleMarket_globales2.assez);
		Assert.Equal(Key("SELLER_much_goods"), Play.Text("textbulle"));
		// The tick lies on the apples' crate.
		var crate = Enumerable.Range(1, 15).Single(k => Shown("paneauvalide" + k));
		Assert.Equal((Vector2)GameObject.Find("elem0").transform.position, (Vector2)GameObject.Find("paneauvalide" + crate).transform.position);
		Play.Do("tap big_caba", "wait 3");
		// After the purchase, tb_id[0] marks the first list good as bought, so seven more apples
		// no longer tick it.
		Assert.Equal(1, LittleMarket_globales2.tb_id[0]);
		Drop(0, 7);
		Assert.Equal(0, LittleMarket_globales2.assez);
		Play.NoErrors();
	}

	[Fact]
	public void TooMuchMoneyIsRefusedAndTheExactSumIsFoundDespiteTenthsAddingUp()
	{
		Market("game1");
		Drop(0, 3);
		// A note is worth more than the 0.90 £ owed, so the seller answers with the reminder
		// instead of taking it.
		Play.Do("tap caba", "wait 2", "tap payer", "wait 0.5", "tap payer", "wait 1", "drag billet10 mainouverte");
		Assert.Equal(Key("SELLER_payment_reminder"), Play.Text("textbulle"));
		// Nor a 1 on the 0.50 given, and no coin is taken while the reminder is up.
		Play.Do("wait 4", "drag piece50 mainouverte", "drag piece1 mainouverte", "drag piece10 mainouverte");
		// indexp1 and indexp010 at -1 mean neither the 1 coin nor the 10 coin was taken.
		Assert.Equal(("0.50 £", -1, -1), (Play.Text("totaldollars"), LittleMarket_globales2.indexp1, LittleMarket_globales2.indexp010));
		Play.Do("drag piecefree501 portemonaie", "wait 4");
		// Nine 0.10 coins must still add up to the 0.90 £ owed, even though adding tenths one at a
		// time can drift.
		for (int i = 0; i < 9; i++)
			Play.Do("drag piece10 mainouverte");
		Assert.Equal(Key("SELLER_payment_bye"), Play.Text("textbulle"));
		Assert.Equal("0.90 £", Play.Text("totaldollars"));
		Play.NoErrors();
	}

	[Fact]
	public void ChangingStallEmptiesTheScaleAndKeepsTheTicksOfWhatWasBought()
	{
		Market("game2");
		LittleMarket_globales2.valide_marchands[1] = 1;
		Drop(0, 3);
		Play.Do("tap big_caba", "wait 3");
		Drop(4, 2);
		// Changing stall empties the scale: weight 0, no scale objects left and the bag hidden.
		Play.Do("tap tab2", "wait 1");
		Assert.Equal("0 g", Play.Text("textpoids"));
		Assert.DoesNotContain(Engine.Objects(), o => o.name.StartsWith("fruits_"));
		Assert.False(Shown("caba"));
		// A good of the new stall goes on the emptied scale.
		Drop(3, 1);
		// The butcher's good on the scale uses the weighed-sausage sprite, not the crate's sprite.
		Assert.Equal("b_saucissep", GameObject.Find("fruits_0").GetComponent<tk2dSprite>().CurrentSprite);
		Play.Do("tap tab1", "wait 1");
		Assert.Equal("0 g", Play.Text("textpoids"));
		var crate = Enumerable.Range(1, 15).Single(k => Shown("paneauvalide" + k));
		Assert.Equal((Vector2)GameObject.Find("elem0").transform.position, (Vector2)GameObject.Find("paneauvalide" + crate).transform.position);
		// A round ending at the butcher's: the next one brings the fruit merchant back alone.
		Play.Do("tap tab2", "wait 1");
		// Setting gagne forces a won round. Two taps on cercle go through the reward into the next
		// round.
		LittleMarket_globales2.gagne = 1;
		Play.Do("wait 0.2", "tap cercle", "wait 0.2", "tap cercle", "wait 3");
		Assert.Equal(-1f, At("marchand1").x, 3);
		Assert.True(At("marchand3").x < -2.4f);
		Play.NoErrors();
	}

	[Fact]
	public void EachRewardOpensAStallBeforeItsGoodsInOrderEveryListCanBeBoughtAndARestartKeepsIt()
	{
		int[][] Valides() => new[] { LittleMarket_globales2.items_valide_tab1, LittleMarket_globales2.items_valide_tab2, LittleMarket_globales2.items_valide_tab3, LittleMarket_globales2.items_valide_tab4 };
		// The unlock flags and index_unloker are joined into one string so that the state before
		// and after the restart can be compared in a single assertion.
		string Unlocks() => string.Join(",", LittleMarket_globales2.valide_marchands.Concat(Valides().SelectMany(v => v))) + "|" + LittleMarket_globales2.index_unloker;
		string saves = Market("game2");
		for (int round = 0; round < 8; round++)
		{
			var valides = Valides();
			// Every good of this round's list is open.
			for (int i = LittleMarket_globales2.premiere; i >= 0; i = LittleMarket_globales2.str[i].apres)
			{
				int id = LittleMarket_globales2.str[i].id;
				// A good id encodes both stall and crate slot. For example, id 17 gives stall 17 /
				// 15 = 1 and good 17 % 15 = 2.
				Assert.True(LittleMarket_globales2.valide_marchands[id / 15] == 1 && valides[id / 15][id % 15] == 1, "round " + round + " good " + id);
			}
			// Paid: the rewards come one tap at a time until a good closes them.
			LittleMarket_globales2.gagne = 1;
			// Taps are capped at five so that a reward that never clears gagne cannot loop
			// forever.
			for (int taps = 0; LittleMarket_globales2.gagne != 0 && taps < 5; taps++)
				Play.Do("wait 0.2", "tap cercle");
			Play.Do("wait 3");
			// Each stall's goods come in order: crate k holds good k.
			Assert.Equal(Enumerable.Range(0, LittleMarket_globales2.nb_Items_tab1), LittleMarket_globales2.buffer_items_tab1.Take(LittleMarket_globales2.nb_Items_tab1));
			Assert.Equal(Enumerable.Range(0, LittleMarket_globales2.nb_Items_tab2), LittleMarket_globales2.buffer_items_tab2.Take(LittleMarket_globales2.nb_Items_tab2));
		}
		string unlocks = Unlocks();

		Market("game2", saves);
		Assert.Equal(unlocks, Unlocks());
		// Eight rounds have been played, so the saved list index has to come back as 8 after the
		// restart.
		Assert.Equal(8, LittleMarket_globales2.index_liste);
		Play.NoErrors();
	}
}
