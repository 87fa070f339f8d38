using System.Collections.Generic;
using System.Linq;
using MyProject.Common2;
using UnityEngine;
using Xunit;

/// <summary>Rules of LittleMarket_tools2 as the market's scripts call it.</summary>
public class Tools2Tests
{
	/// <summary>The goods of the list pool from premiere along the apres links, each link checked both ways.</summary>
	static List<int> Walk()
	{
		var str = LittleMarket_globales2.str;
		var ids = new List<int>();
		int avant = -1;
		for (int i = LittleMarket_globales2.premiere; i >= 0 && str[i].id >= 0; avant = i, i = str[i].apres)
		{
			Assert.Equal(avant, str[i].avant);
			ids.Add(str[i].id);
		}
		Assert.Equal(ids.Count == 0 ? -1 : avant, ids.Count == 0 ? -1 : LittleMarket_globales2.derniere);
		return ids;
	}

	/// <summary>What a tap on the bag does with the scale's load: good id, weighed in grams.</summary>
	static void Bag(int id, long grams)
	{
		LittleMarket_globales2.id = id;
		LittleMarket_globales2.poidskilos = grams / 1000;
		LittleMarket_globales2.poidsgrammes = grams % 1000;
		LittleMarket_tools2.Ajoute_a_la_liste();
		LittleMarket_tools2.Clear_poids();
	}

	[Fact]
	public void ListEntriesAddAndDeleteWithTheirLinksLinesAndPrices()
	{
		MarketTests.Market("game1");
		Bag(0, 450);	// 3 apples 0.90
		Bag(1, 1250);	// 5 leeks 2.50
		Bag(4, 200);	// 2 carrots 0.20
		Assert.Equal(new[] { 0, 1, 4 }, Walk());
		Assert.Equal(3.6f, LittleMarket_globales2.prix_a_payer, 3);
		Assert.Equal("----3.60 £----", Play.Text("Textprix"));

		// The crosses of the open list delete the last line, then the first, then the only one.
		Play.Do("tap panierback", "wait 1", "tap croix3", "wait 0.2");
		Assert.Equal(new[] { 0, 1 }, Walk());
		Assert.Equal("3.40 £", Play.Text("prixcaisse"));
		Play.Do("tap croix1", "wait 0.2");
		Assert.Equal(new[] { 1 }, Walk());
		Assert.Equal("1.250 kg  2.50 £", Play.Text("textcroix1"));
		Play.Do("tap croix1", "wait 0.2");
		Assert.Empty(Walk());
		Assert.Equal("0.00 £", Play.Text("prixcaisse"));
		Assert.False(GameObject.Find("textcroix1").GetComponent<Renderer>().enabled);
		Assert.DoesNotContain(Engine.Objects(), o => o.name.StartsWith("article"));

		// The emptied list takes new lines again, in a freed slot, still one priced list.
		Bag(2, 480);	// 4 bananas 0.80
		Bag(0, 150);
		Assert.Equal(new[] { 2, 0 }, Walk());
		Assert.True(LittleMarket_globales2.derniere < 3);
		Assert.Equal(1.1f, LittleMarket_globales2.prix_a_payer, 3);
		Play.NoErrors();
	}

	[Fact]
	public void RandomRangeGivesEachGoodItsOwnCrate()
	{
		for (int n = 1; n <= 15; n++)
			for (int k = 0; k < 20; k++)
			{
				LittleMarket_tools2.Random_range(n);
				var slots = LittleMarket_globales2.buffer_random.Take(n).ToList();
				Assert.Equal(n, slots.Distinct().Count());
				Assert.All(slots, s => Assert.InRange(s, 0, 14));
			}
	}
}
