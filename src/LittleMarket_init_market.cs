/*
 * Sets up the market title scene: Awake picks the global language code, creates the music, voice
 * and effect audio sources, loads their clips into LittleMarket_globales2 arrays, starts the music
 * and sets the title sprite for the current language. Start fixes screen and quality settings and,
 * on the first launch only, opens the first help bubble with options and move set to 1. The
 * coStartPub coroutine then waits until options is back to 0, sets up the ad plugin once per run,
 * waits for any popup to close and shows the banner. On Android, the back key quits the app.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalberix;
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_init_market : MonoBehaviour
{
	/// <summary>
	/// Static, so it keeps its value when the scene is loaded again; the ad setup in coStartPub
	/// therefore runs only once per run of the app.
	/// </summary>
	private static bool s_bInitDone;

	/// <summary>
	/// Set to true at the end of coStartPub, once the ad GUI and banner are shown.
	/// </summary>
	private bool m_bInitPubDone;
	/// <summary>
	/// Cleared in Start, so it is false again each time this scene starts.
	/// </summary>
	public static bool s_bLoadingLevel = false;

	private void Awake()
	{
		// Runs first, so the audio sources and clips it stores in LittleMarket_globales2 already
		// exist when music 0 is started on the next line.
		this.Init_Loc_And_Sounds();
		LittleMarket_tools2.Play_musique(0);
		tk2dSprite titre;
		GameObject obj = GameObject.Find("titre_market");
		titre = obj.GetComponent<tk2dSprite>();
		// Picks the title sprite for the language; a language not listed here leaves the sprite as
		// it is in the scene.
		switch (LittleMarket_languagetreatment.myLanguage)
		{
		case "English":
			titre.SetSprite("titre_en");
			break;
		case "French":
			titre.SetSprite("titre_fr");
			break;
		case "German":
			titre.SetSprite("titre_de");
			break;
		case "Spanish":
			titre.SetSprite("titre_es");
			break;
		case "Italian":
			titre.SetSprite("titre_it");
			break;
		case "Dutch":
			titre.SetSprite("titre_nl");
			break;
		case "Portuguese":
			titre.SetSprite("titre_pt");
			break;
		}
		// Both help arrows start hidden and the help page index is reset to 0; Start shows the
		// right arrow again on a first launch.
		obj = GameObject.Find("aide_fleched");
		LittleMarket_Helper.SetVisible(obj, false);
		obj = GameObject.Find("aide_flecheg");
		LittleMarket_Helper.SetVisible(obj, false);
		LittleMarket_globales2.id_aide = 0;
		LittleMarket_tools2.Update_page_langues();
	}

	private void Start()
	{
		LittleMarket_init_market.s_bLoadingLevel = false;
		// Keeps the current screen size but forces full screen.
		Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		// Asks for 60 frames per second, one vertical sync per frame and 2x anti-aliasing.
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 1;
		QualitySettings.antiAliasing = 2;
		// PlayerPrefs persists between launches, so this block runs only until the initDone key is
		// written at its end: only the first launch shows the help.
		if (!PlayerPrefs.HasKey("initDone"))
		{
			// Sets the choice bubble to (8, -0.921) and slides the first help page to (-1.099,
			// -0.921) at a fixed speed of 12, unlike the clicks that scale speed by frame time.
			LittleMarket_tools2.Place_objet("bulle_options_little_choix", 8f, -0.921f);
			// move 1 makes the arrow and language buttons ignore clicks; options 1 holds
			// coStartPub in its first loop.
			LittleMarket_globales2.move = 1;
			LittleMarket_globales2.options = 1;
			base.StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_aide1", -1.099f, -0.921f, 24f * 0.5f, true, false));
			// Only the right arrow is shown, since page 0 is the first help page and id_aide
			// counts pages from there.
			GameObject obj = GameObject.Find("aide_fleched");
			LittleMarket_Helper.SetVisible(obj, true);
			obj = GameObject.Find("aide_flecheg");
			LittleMarket_Helper.SetVisible(obj, false);
			LittleMarket_globales2.id_aide = 0;
			// Hides the plugin GUI during the help; coStartPub shows it again.
			chocoPlugins.Instance().ShowGUI(false);
			PlayerPrefs.SetString("initDone", "initDone");
		}
		// Started on each scene start, first launch or not; it waits on the options flag itself.
		base.StartCoroutine(this.coStartPub());
	}

	/// <summary>
	/// Orders the ad start-up: setup, a half-second pause, the wait for popups, then the GUI, ad
	/// button and banner, each wait yielding so frames keep running.
	/// </summary>
	private IEnumerator coStartPub()
	{
		// Checked every frame: exits at once when options is 0, and waits while it is 1, as Start
		// sets it on first launch until the help is closed.
		while (LittleMarket_globales2.options != 0)
		{
			yield return null;
		}
		// Inits the ad plugin and registers two interstitial scenarios, GAME_OVER with the ALWAYS
		// rule and BACK with COUNT_FREQUENCY, each given the value 4.
		if (!LittleMarket_init_market.s_bInitDone)
		{
			chocoPub.GetInstance().chocoPub_Init();
			chocoPub.GetInstance().SetScenario("GAME_OVER", eChocoPub_InterstitialScenario.ALWAYS, 4);
			chocoPub.GetInstance().SetScenario("BACK", eChocoPub_InterstitialScenario.COUNT_FREQUENCY, 4);
			LittleMarket_init_market.s_bInitDone = true;
		}
		yield return new WaitForSeconds(0.5f);
		// Polled once per frame; the GUI and banner are not shown while a plugin popup is open.
		while (chocoPopupManager.GetInstance().IsOpen())
		{
			yield return null;
		}
		chocoPlugins.Instance().ShowGUI(true);
		chocoPub_Button.GetInstance().Show(true);
		chocoPub.GetInstance().Banner_Show(eChocoPub_BannerPosition.BOTTOMCENTER);
		// Set only after the banner call, so it stays false if the coroutine is stopped earlier,
		// for example by leaving the scene.
		this.m_bInitPubDone = true;
	}

	private void Update()
	{
		// Only Android reacts: releasing the Escape key, which is the device back button, quits
		// the app.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Fills the globals used for language and audio from
	/// LittleMarket_languagetreatment.myLanguage; it is called from Awake, before the music starts.
	/// </summary>
	private void Init_Loc_And_Sounds()
	{
		// Maps the language name to a LittleMarket_Constants2 code; for a name not listed,
		// LittleMarket_globales2.language is not assigned here.
		switch (LittleMarket_languagetreatment.myLanguage)
		{
		case "English":
			LittleMarket_globales2.language = LittleMarket_Constants2.ENGLISH;
			break;
		case "French":
			LittleMarket_globales2.language = LittleMarket_Constants2.FRANCAIS;
			break;
		case "German":
			LittleMarket_globales2.language = LittleMarket_Constants2.DEUTSCH;
			break;
		case "Spanish":
			LittleMarket_globales2.language = LittleMarket_Constants2.ESPAGNOL;
			break;
		case "Italian":
			LittleMarket_globales2.language = LittleMarket_Constants2.ITALIEN;
			break;
		case "Dutch":
			LittleMarket_globales2.language = LittleMarket_Constants2.NEDERLANDS;
			break;
		case "Portuguese":
			LittleMarket_globales2.language = LittleMarket_Constants2.PORTUGAIS;
			break;
		}
		// Three sources are added to this object, so music, voice clips and effects each have
		// their own source and can play at the same time.
		LittleMarket_globales2.audio_Musique = base.gameObject.AddComponent<AudioSource>();
		LittleMarket_globales2.audio_Sounds = base.gameObject.AddComponent<AudioSource>();
		LittleMarket_globales2.audio_Sfx = base.gameObject.AddComponent<AudioSource>();
		// Index 0 is the track passed to Play_musique(0) in Awake; index 1 is the second track.
		LittleMarket_globales2.musiques = new UnityEngine.Object[2];
		LittleMarket_globales2.musiques[0] = chocoUtils.LoadResource<AudioClip>("MUSIC/cachecache_theme");
		LittleMarket_globales2.musiques[1] = chocoUtils.LoadResource<AudioClip>("MUSIC/music_def");
		// The array size must match the number of entries: 17 effects fill indexes 0 to 16, so a
		// new effect needs the size raised.
		LittleMarket_globales2.sfxs = new UnityEngine.Object[17];
		LittleMarket_globales2.sfxs[0] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/clic_sfx");
		LittleMarket_globales2.sfxs[1] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/nav_sfx");
		LittleMarket_globales2.sfxs[2] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/play_sfx");
		LittleMarket_globales2.sfxs[3] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/pop_up_sfx");
		LittleMarket_globales2.sfxs[4] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_cash_register");
		LittleMarket_globales2.sfxs[5] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_coin_purse");
		LittleMarket_globales2.sfxs[6] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_drop_object");
		LittleMarket_globales2.sfxs[7] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_enough");
		LittleMarket_globales2.sfxs[8] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_go_basket");
		LittleMarket_globales2.sfxs[9] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_go_scale");
		LittleMarket_globales2.sfxs[10] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_new");
		LittleMarket_globales2.sfxs[11] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_payment_bill");
		LittleMarket_globales2.sfxs[12] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_payment_coin");
		LittleMarket_globales2.sfxs[13] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_right_change");
		LittleMarket_globales2.sfxs[14] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_shopping_liste_done");
		LittleMarket_globales2.sfxs[15] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_welcom");
		LittleMarket_globales2.sfxs[16] = chocoUtils.LoadResource<AudioClip>("SFX/COMMON/sfx_wrong");
		// 65 voice clips fill indexes 0 to 64; the order groups the items by their prefixes b_,
		// c_, m_ and p_, with the new-item clip at 30 and the four new-seller clips at 61 to 64.
		LittleMarket_globales2.sounds = new UnityEngine.Object[65];
		string dossier = string.Empty;
		string suffixe = string.Empty;
		// Picks the folder and suffix for the voice clips; for example French turns entry 0 into
		// the path SFX/FR/b_bifteck_fr.
		switch (LittleMarket_languagetreatment.myLanguage)
		{
		case "English":
			dossier = "SFX/EN/";
			suffixe = "_en";
			break;
		case "French":
			dossier = "SFX/FR/";
			suffixe = "_fr";
			break;
		case "German":
			dossier = "SFX/DE/";
			suffixe = "_de";
			break;
		case "Spanish":
			dossier = "SFX/ES/";
			suffixe = "_es";
			break;
		case "Italian":
			dossier = "SFX/IT/";
			suffixe = "_it";
			break;
		case "Dutch":
			dossier = "SFX/NL/";
			suffixe = "_nl";
			break;
		case "Portuguese":
			dossier = "SFX/PT/";
			suffixe = "_pt";
			break;
		}
		LittleMarket_globales2.sounds[0] = chocoUtils.LoadResource<AudioClip>(dossier + "b_bifteck" + suffixe);
		LittleMarket_globales2.sounds[1] = chocoUtils.LoadResource<AudioClip>(dossier + "b_boudin" + suffixe);
		LittleMarket_globales2.sounds[2] = chocoUtils.LoadResource<AudioClip>(dossier + "b_cote_agneau" + suffixe);
		LittleMarket_globales2.sounds[3] = chocoUtils.LoadResource<AudioClip>(dossier + "b_cote_boeuf" + suffixe);
		LittleMarket_globales2.sounds[4] = chocoUtils.LoadResource<AudioClip>(dossier + "b_escaloppe" + suffixe);
		LittleMarket_globales2.sounds[5] = chocoUtils.LoadResource<AudioClip>(dossier + "b_jambon_blanc" + suffixe);
		LittleMarket_globales2.sounds[6] = chocoUtils.LoadResource<AudioClip>(dossier + "b_jambon_cru" + suffixe);
		LittleMarket_globales2.sounds[7] = chocoUtils.LoadResource<AudioClip>(dossier + "b_lard" + suffixe);
		LittleMarket_globales2.sounds[8] = chocoUtils.LoadResource<AudioClip>(dossier + "b_poulet" + suffixe);
		LittleMarket_globales2.sounds[9] = chocoUtils.LoadResource<AudioClip>(dossier + "b_roti_boeuf" + suffixe);
		LittleMarket_globales2.sounds[10] = chocoUtils.LoadResource<AudioClip>(dossier + "b_roti_veau" + suffixe);
		LittleMarket_globales2.sounds[11] = chocoUtils.LoadResource<AudioClip>(dossier + "b_salami" + suffixe);
		LittleMarket_globales2.sounds[12] = chocoUtils.LoadResource<AudioClip>(dossier + "b_saucisse" + suffixe);
		LittleMarket_globales2.sounds[13] = chocoUtils.LoadResource<AudioClip>(dossier + "b_saucisson" + suffixe);
		LittleMarket_globales2.sounds[14] = chocoUtils.LoadResource<AudioClip>(dossier + "b_viande_hachee" + suffixe);
		LittleMarket_globales2.sounds[15] = chocoUtils.LoadResource<AudioClip>(dossier + "c_beurre" + suffixe);
		LittleMarket_globales2.sounds[16] = chocoUtils.LoadResource<AudioClip>(dossier + "c_brie" + suffixe);
		LittleMarket_globales2.sounds[17] = chocoUtils.LoadResource<AudioClip>(dossier + "c_buche_chevre" + suffixe);
		LittleMarket_globales2.sounds[18] = chocoUtils.LoadResource<AudioClip>(dossier + "c_camembert" + suffixe);
		LittleMarket_globales2.sounds[19] = chocoUtils.LoadResource<AudioClip>(dossier + "c_chevre_cendre" + suffixe);
		LittleMarket_globales2.sounds[20] = chocoUtils.LoadResource<AudioClip>(dossier + "c_creme" + suffixe);
		LittleMarket_globales2.sounds[21] = chocoUtils.LoadResource<AudioClip>(dossier + "c_edam" + suffixe);
		LittleMarket_globales2.sounds[22] = chocoUtils.LoadResource<AudioClip>(dossier + "c_emmental" + suffixe);
		LittleMarket_globales2.sounds[23] = chocoUtils.LoadResource<AudioClip>(dossier + "c_lait" + suffixe);
		LittleMarket_globales2.sounds[24] = chocoUtils.LoadResource<AudioClip>(dossier + "c_mimolette" + suffixe);
		LittleMarket_globales2.sounds[25] = chocoUtils.LoadResource<AudioClip>(dossier + "c_morbier" + suffixe);
		LittleMarket_globales2.sounds[26] = chocoUtils.LoadResource<AudioClip>(dossier + "c_oeuf" + suffixe);
		LittleMarket_globales2.sounds[27] = chocoUtils.LoadResource<AudioClip>(dossier + "c_rape" + suffixe);
		LittleMarket_globales2.sounds[28] = chocoUtils.LoadResource<AudioClip>(dossier + "c_roquefort" + suffixe);
		LittleMarket_globales2.sounds[29] = chocoUtils.LoadResource<AudioClip>(dossier + "c_yaourt" + suffixe);
		LittleMarket_globales2.sounds[30] = chocoUtils.LoadResource<AudioClip>(dossier + "GOODS_NEW_NEW_ITEM" + suffixe);
		LittleMarket_globales2.sounds[31] = chocoUtils.LoadResource<AudioClip>(dossier + "m_ananas" + suffixe);
		LittleMarket_globales2.sounds[32] = chocoUtils.LoadResource<AudioClip>(dossier + "m_banane" + suffixe);
		LittleMarket_globales2.sounds[33] = chocoUtils.LoadResource<AudioClip>(dossier + "m_carotte" + suffixe);
		LittleMarket_globales2.sounds[34] = chocoUtils.LoadResource<AudioClip>(dossier + "m_cerise" + suffixe);
		LittleMarket_globales2.sounds[35] = chocoUtils.LoadResource<AudioClip>(dossier + "m_fraise" + suffixe);
		LittleMarket_globales2.sounds[36] = chocoUtils.LoadResource<AudioClip>(dossier + "m_haricot_vert" + suffixe);
		LittleMarket_globales2.sounds[37] = chocoUtils.LoadResource<AudioClip>(dossier + "m_oignon" + suffixe);
		LittleMarket_globales2.sounds[38] = chocoUtils.LoadResource<AudioClip>(dossier + "m_orange" + suffixe);
		LittleMarket_globales2.sounds[39] = chocoUtils.LoadResource<AudioClip>(dossier + "m_pasteque" + suffixe);
		LittleMarket_globales2.sounds[40] = chocoUtils.LoadResource<AudioClip>(dossier + "m_patate" + suffixe);
		LittleMarket_globales2.sounds[41] = chocoUtils.LoadResource<AudioClip>(dossier + "m_poire" + suffixe);
		LittleMarket_globales2.sounds[42] = chocoUtils.LoadResource<AudioClip>(dossier + "m_poireau" + suffixe);
		LittleMarket_globales2.sounds[43] = chocoUtils.LoadResource<AudioClip>(dossier + "m_poivron" + suffixe);
		LittleMarket_globales2.sounds[44] = chocoUtils.LoadResource<AudioClip>(dossier + "m_pomme" + suffixe);
		LittleMarket_globales2.sounds[45] = chocoUtils.LoadResource<AudioClip>(dossier + "m_tomate" + suffixe);
		LittleMarket_globales2.sounds[46] = chocoUtils.LoadResource<AudioClip>(dossier + "p_cabillaud" + suffixe);
		LittleMarket_globales2.sounds[47] = chocoUtils.LoadResource<AudioClip>(dossier + "p_crabe" + suffixe);
		LittleMarket_globales2.sounds[48] = chocoUtils.LoadResource<AudioClip>(dossier + "p_crevette" + suffixe);
		LittleMarket_globales2.sounds[49] = chocoUtils.LoadResource<AudioClip>(dossier + "p_daurade" + suffixe);
		LittleMarket_globales2.sounds[50] = chocoUtils.LoadResource<AudioClip>(dossier + "p_homard" + suffixe);
		LittleMarket_globales2.sounds[51] = chocoUtils.LoadResource<AudioClip>(dossier + "p_huitre" + suffixe);
		LittleMarket_globales2.sounds[52] = chocoUtils.LoadResource<AudioClip>(dossier + "p_maquereau" + suffixe);
		LittleMarket_globales2.sounds[53] = chocoUtils.LoadResource<AudioClip>(dossier + "p_moule" + suffixe);
		LittleMarket_globales2.sounds[54] = chocoUtils.LoadResource<AudioClip>(dossier + "p_pieuvre" + suffixe);
		LittleMarket_globales2.sounds[55] = chocoUtils.LoadResource<AudioClip>(dossier + "p_rouget" + suffixe);
		LittleMarket_globales2.sounds[56] = chocoUtils.LoadResource<AudioClip>(dossier + "p_sardine" + suffixe);
		LittleMarket_globales2.sounds[57] = chocoUtils.LoadResource<AudioClip>(dossier + "p_saumon" + suffixe);
		LittleMarket_globales2.sounds[58] = chocoUtils.LoadResource<AudioClip>(dossier + "p_sole" + suffixe);
		LittleMarket_globales2.sounds[59] = chocoUtils.LoadResource<AudioClip>(dossier + "p_st_jacques" + suffixe);
		LittleMarket_globales2.sounds[60] = chocoUtils.LoadResource<AudioClip>(dossier + "p_thon" + suffixe);
		LittleMarket_globales2.sounds[61] = chocoUtils.LoadResource<AudioClip>(dossier + "SELLER_NEW_boucherie" + suffixe);
		LittleMarket_globales2.sounds[62] = chocoUtils.LoadResource<AudioClip>(dossier + "SELLER_NEW_ceremerie" + suffixe);
		LittleMarket_globales2.sounds[63] = chocoUtils.LoadResource<AudioClip>(dossier + "SELLER_NEW_poissonnerie" + suffixe);
		LittleMarket_globales2.sounds[64] = chocoUtils.LoadResource<AudioClip>(dossier + "SELLER_NEW_primeur" + suffixe);
	}
}
