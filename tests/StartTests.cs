/*
 * Starts the game on a fresh save folder, then checks the title scene's texts, its sprite and its
 * help page, and that the engine logged no errors.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchReachesTheMenuWithItsTextsAndHelpPage()
	{
		// With no folder given, the game gets a new empty temporary save folder, so this run
		// counts as a first launch.
		Play.Start();
		Assert.Equal("Title", Engine.CurrentScene);
		Assert.Equal("Language", Play.Text("texte_choix_langue"));
		Assert.Equal("titre_en", GameObject.Find("titre_market").GetComponent<tk2dSprite>().CurrentSprite);
		// First launch: help page 1 has slid in.
		Assert.InRange(GameObject.Find("bulle_options_little_aide1").transform.localPosition.x, -1.11f, -1.09f);
		Play.NoErrors();
	}
}
