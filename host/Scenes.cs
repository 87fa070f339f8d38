// Scene builders of the start: each scene holds only the objects its scripts look up (GameObject.Find),
// attach (GetComponent), send to (SendMessage) or tap, as blank placeholders: a name, a position, a small
// box collider where a script raycasts it, a sprite or text where one is read, the project's script
// where the scene holds it, and the Inspector values the code leaves to the scene. No art, no scene files.
using System;
using System.Collections.Generic;
using System.Linq;
using Dalberix;
using UnityEngine;

namespace LittleMarketHost
{
	public static class Scenes
	{
		/// <summary>Build order: Application.LoadLevel(int) / LoadLevelAsync(int) index it.</summary>
		public static readonly string[] BuildOrder = { "start", "chocoSplash", "Title", "fruitsmarket" };
		/// <summary>The outer app's menu (not part of this program): loading it ends the run.</summary>
		public const string OuterMenu = "oxybulmenu";
		public static bool LeftForOuterMenu;

		[Flags]
		public enum Parts { Plain = 0, Sprite = 1, Text = 2, Col = 4, Tmp = 8 }
		const Parts S = Parts.Sprite, T = Parts.Text, C = Parts.Col | Parts.Sprite;

		static readonly Dictionary<string, tk2dSpriteCollectionData> s_Collections = new Dictionary<string, tk2dSpriteCollectionData>();
		static Type s_Component;

		public static void Install()
		{
			// The outer app's menu is listed after the game's scenes so that loading it by name reaches Build.
			Engine.Scenes = new List<string>(BuildOrder) { OuterMenu };
			Engine.SceneBuilder = Build;
			LeftForOuterMenu = false;
			s_Component = null;
		}

		/// <summary>Second form: one framework component alone in an empty scene named after it.</summary>
		public static string InstallComponent(Type type)
		{
			Install();
			s_Component = type;
			Engine.Scenes.Add(type.Name);
			return type.Name;
		}

		public static Type FindComponent(string name)
		{
			var types = typeof(LittleMarket_tools2).Assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract).ToList();
			return types.FirstOrDefault(t => t.Name == name) ?? types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Creates the named scene's objects. Engine.LoadScene calls it and runs the Awakes once it
		/// returns, object by object in creation order, as for a scene file.
		/// </summary>
		public static void Build(string name)
		{
			s_Collections.Clear();
			switch (name)
			{
			case "start": MainCamera(); Script<chocosplashemptystart>(Obj("chocosplashemptystart", 0, 0, Parts.Plain)); break;
			case "chocoSplash": Splash(); break;
			case "Title": Title(); break;
			case "fruitsmarket": Market(); break;
			case OuterMenu:
				LeftForOuterMenu = true;
				Engine.Log("[host] " + OuterMenu + " is the outer app's menu: leaving this program for it");
				break;
			default:
				if (s_Component != null && name == s_Component.Name) { Component(s_Component); break; }
				Engine.Log("[host] no builder for scene " + name);
				break;
			}
		}

		// ---- helpers ----

		public static GameObject Obj(string name, float x, float y, Parts parts = Parts.Sprite, GameObject parent = null, float z = 0, float size = 0.15f)
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, z);
			if ((parts & Parts.Sprite) != 0)
				go.AddComponent<tk2dSprite>().Collection = Coll("menu");
			if ((parts & Parts.Text) != 0)
				go.AddComponent<tk2dTextMesh>();
			if ((parts & Parts.Tmp) != 0)
				go.AddComponent<TMPro.TextMeshPro>();
			if ((parts & (Parts.Sprite | Parts.Text | Parts.Tmp)) != 0 && go.GetComponent<Renderer>() == null)
				go.AddComponent<MeshRenderer>();
			if ((parts & Parts.Col) != 0)
				go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
			return go;
		}

		/// <summary>The project's script on an object, with the Inspector values the scene gives it.</summary>
		static void Script<T>(GameObject go, Action<T> init = null) where T : Component
		{
			var c = go.AddComponent<T>();
			init?.Invoke(c);
		}

		static tk2dSpriteCollectionData Coll(string name)
		{
			if (!s_Collections.TryGetValue(name, out var c))
				s_Collections[name] = c = new GameObject("collection_" + name).AddComponent<tk2dSpriteCollectionData>();
			return c;
		}

		static GameObject MainCamera(string name = "Camera")
		{
			var go = new GameObject(name);
			go.tag = "MainCamera";
			// Behind every z the scripts give their sprites (down to -16.1 for a dragged coin or card).
			go.transform.position = new Vector3(0, 0, -20);
			var cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 1;
			return go;
		}

		/// <summary>A full-screen black sprite that its script fades out at start.</summary>
		static GameObject Fader(string name, float z)
		{
			var go = Obj(name, 0, 0, S, null, z);
			go.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 1);
			return go;
		}

		// ---- scenes ----

		static void Splash()
		{
			MainCamera();
			Obj("Plane", 0, 0, Parts.Plain).AddComponent<MeshRenderer>();
			Obj("Spinner", 1.1f, -0.8f);
			var go = Obj("chocoSplash", 0, 0, Parts.Plain);
			go.AddComponent<MMT.MobileMovieTexture>();
			go.AddComponent<AudioSource>();
			Script<chocoSplash_Mobile>(go, s => s.m_NextSceneIdx = Array.IndexOf(BuildOrder, "Title"));
		}

		static void Title()
		{
			MainCamera();
			Script<LittleMarket_languagetreatment>(Obj("languagetreatment", 0, 0, Parts.Plain));
			Script<LittleMarket_init_market>(Obj("init_market", 0, 0, Parts.Plain));
			Obj("titre_market", 0, 0.55f);
			Script<LittleMarket_fade_menu>(Fader("fade_menu", -5));
			Script<LittleMarket_fade_sub_menu>(Fader("fade_sub_menu", -4));
			Script<LittleMarket_game1>(Obj("game1", -0.7f, -0.2f, C));
			Script<LittleMarket_game2>(Obj("game2", 0, -0.2f, C));
			Script<LittleMarket_game3>(Obj("game3", 0.7f, -0.2f, C));
			Script<LittleMarket_options_little>(Obj("options_little", 1.15f, 0.82f, C));
			Script<LittleMarket_retour_game_little>(Obj("retour_game_little", -1.15f, 0.82f, C));
			var drawer = Obj("tirette_menu_market", 0.421f, 1.074f);
			Script<LittleMarket_buttoneasyhard>(Obj("buttoneasyhard", 0, -0.2f, C, drawer));
			Script<LittleMarket_little_fleched>(Obj("aide_fleched", 1.0f, -0.85f, C));
			Script<LittleMarket_little_flecheg>(Obj("aide_flecheg", -1.0f, -0.85f, C));

			// Panels rest off-screen (x 4) and slide to (-1.099, -0.921); their children lie at local
			// x 0.2..2.1, y 0.1..1.7, inside the view once a panel is in.
			var choix = Panel("bulle_options_little_choix");
			Obj("titre_littlemarket", 1.1f, 1.45f, S, choix);
			Script<LittleMarket_icone_aide>(Obj("icone_aide", 0.4f, 0.9f, C, choix));
			Script<LittleMarket_icone_langues>(Obj("icone_langues", 0.8f, 0.9f, C, choix));
			Script<LittleMarket_icone_avatar>(Obj("icone_avatar", 1.2f, 0.9f, C, choix));
			Script<LittleMarket_icone_credits>(Obj("icone_credits", 1.6f, 0.9f, C, choix));
			Script<LittleMarket_musique_little>(Obj("musique_little", 1.085f, 0.328f, C, choix));
			Obj("musique_non", 3, 3, S, choix, -0.1f);
			Script<LittleMarket_retour_options>(Obj("retour_options", 2.05f, 1.65f, C, choix));
			for (int i = 1; i <= 4; i++)
				Script<LittleMarket_retour_aide>(Obj("retour_aide" + i, 2.05f, 1.65f, C, Panel("bulle_options_little_aide" + i)));

			var langue = Panel("bulle_options_little_langue");
			Obj("texte_choix_langue", 1.1f, 1.5f, T, langue);
			string[] rows = { "english", "francais", "deutsch", "nederlands", "espanol", "portugues", "italiano" };	// langue ids 0..6
			for (int i = 0; i < rows.Length; i++)
			{
				Script<LittleMarket_choix_langue>(Obj("collision_langue" + i, 0.5f, 1.3f - 0.17f * i, C, langue));
				Obj("texte_langue_" + rows[i], 1.0f, 1.3f - 0.17f * i, T, langue);
			}
			Obj("bande_curseur", 0.5f, 1.3f, S, langue, 0.1f);
			Script<LittleMarket_retour_langues>(Obj("retour_langues", 2.05f, 1.65f, C, langue));

			var avatar = Panel("bulle_options_little_avatar");
			Obj("texte_choisis_little", 1.1f, 1.5f, T, avatar);
			for (int i = 0; i < 8; i++)
				Script<LittleMarket_script_avatars>(Obj("client" + i, 0.4f + 0.4f * (i % 4), 1.15f - 0.35f * (i / 4), C, avatar));
			Obj("selection_avatar", 0.42f, 1.18f, S, avatar, 0.1f);
			Obj("texte_2points_little", 0.5f, 0.3f, T, avatar);
			Obj("texte_name_little", 1.1f, 0.3f, T, avatar);
			Script<LittleMarket_clavier_little>(Obj("clavier_little", 1.6f, 0.3f, C, avatar));
			Script<LittleMarket_retour_avatar>(Obj("retour_avatar", 2.05f, 1.65f, C, avatar));

			var credits = Panel("bulle_options_little_credits");
			Obj("texte_credits", 1.1f, 0.026f, T, credits);
			Script<LittleMarket_retour_credits>(Obj("retour_credits", 2.05f, 1.65f, C, credits));

			PopupManager();
			PubButton();
		}

		static GameObject Panel(string name) => Obj(name, 4, -0.921f);

		/// <summary>chocoPopupManager: popup camera, background filter, one chocoPopup per kind.</summary>
		static void PopupManager()
		{
			var mgr = Obj("chocoPopupManager", 0, 0, Parts.Plain, null, -6);
			mgr.AddComponent<AudioSource>();
			var cam = MainCamera("chocoPopupCamera");
			cam.tag = "Untagged";
			cam.transform.parent = mgr.transform;
			cam.transform.localPosition = new Vector3(0, 0, -4);
			var bg = Obj("bg_filtre", 0, 0, Parts.Plain, mgr);
			bg.AddComponent<MeshRenderer>().material.SetFloat("_Alpha", 0.6f);
			// Children as chocoPopup looks them up: txt_msg, btn_* with a collider and their txt_* label, spinner.
			foreach (var (kind, buttons) in new[] { ("popup_ok", "ok"), ("popup_yes_no", "yes no"), ("popup_yes_no_cancel", "yes no cancel"),
				("popup_wait", ""), ("popup_chocopub_msg", "yes no") })
			{
				var p = Obj(kind, 0, 0, S, mgr, -0.5f);
				// The text a popup shows when it is opened with no message (the ad offer, the wait).
				Obj("txt_msg", 0, 0.2f, Parts.Tmp, p, -0.1f).GetComponent<TMPro.TextMeshPro>().text =
					kind == "popup_chocopub_msg" ? "Remove the ads?" : kind == "popup_wait" ? "Please wait..." : "";
				var names = buttons.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < names.Length; i++)
				{
					var btn = Obj("btn_" + names[i], (i - (names.Length - 1) / 2f) * 0.5f, -0.3f, C, p, -0.1f, 0.3f);
					Obj("txt_" + names[i], 0, 0, Parts.Tmp, btn, -0.1f).GetComponent<TMPro.TextMeshPro>().text = char.ToUpper(names[i][0]) + names[i].Substring(1);
				}
				if (kind == "popup_wait")
					Obj("spinner", 0, -0.3f, S, p, -0.1f);
				p.AddComponent<chocoPopup>();
			}
			Script<chocoPopupManager>(mgr);
		}

		/// <summary>chocoPub_Button: top-right anchor with a "btn" holding a 2D collider and its "text".</summary>
		static void PubButton()
		{
			var go = Obj("chocoPub_Button", 0, 0, Parts.Plain);
			// Left of options_little (1.15, 0.82): a tap there must not reach this button too.
			var btn = Obj("btn", -0.55f, -0.12f, S, go);
			btn.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.15f);
			var text = Obj("text", 0, 0, Parts.Tmp, btn, -0.1f);
			text.AddComponent<TMPro.TextContainer>();
			text.GetComponent<TMPro.TextMeshPro>().text = "Stop Pub";
			Script<chocoPub_Button>(go);
		}

		static void Market()
		{
			MainCamera();
			// Goods sprites whose Collection the stalls read.
			foreach (var (n, c) in new[] { ("pomme", "fruits"), ("saucisse", "boucher"), ("cabillaud", "poissonier"), ("fromage", "fromager"), ("iconevalide", "interface") })
				Obj(n, -6, 0).GetComponent<tk2dSprite>().Collection = Coll(c);

			// Crates: "box" is cloned 14 times; elem = goods in a crate, pick = the dragged good with its shadow.
			var boxes = Obj("createboxes", 0, 0, Parts.Plain);
			Obj("box", 0, 0, S, boxes);
			for (int i = 0; i < 15; i++)
			{
				Script<LittleMarket_identificateur>(Obj("elem" + i, -0.898f + 0.449f * (i % 5), 0.208f - 0.468f * (i / 5), C, boxes, -0.5f));
				Obj("ombre" + i, 0, 0, S, Obj("pick" + i, 0, 0, S, boxes, -8.1f), 0.1f);
				Script<LittleMarket_objetbalance>(Obj("pick0" + i, 8, 0.1f * i, C));
				Obj("paneauvalide" + (i + 1), 0, 0, S, boxes, -9.95f);
			}
			Script<LittleMarket_createboxes>(boxes);

			Script<LittleMarket_tab1>(Obj("tab1", 1.22f, 0.75f, C));
			Script<LittleMarket_tab2>(Obj("tab2", 1.22f, 0.5f, C));
			Script<LittleMarket_tab3>(Obj("tab3", 1.22f, 0.25f, C));
			Script<LittleMarket_tab4>(Obj("tab4", 1.22f, 0.0f, C));
			for (int i = 1; i <= 4; i++)
				Obj("marchand" + i, -2.5f, 0.55f);

			// Scale drawer: slides from -0.928 to 0.722; the goods dropped on it land on posfruits0..8.
			var drawer = Obj("tirette_balance", -0.928f, -0.141f);
			for (int i = 1; i <= 4; i++)
				Obj("balance" + i, 0, 0.45f, Parts.Col, drawer, 0, 0.3f);
			Obj("ancrage_fruits", 0, 0.45f, Parts.Plain, drawer);
			for (int i = 0; i < 9; i++)
				Obj("posfruits" + i, -0.12f + 0.03f * i, 0.47f, Parts.Plain, drawer);
			Obj("textpoids", 0, 0.25f, T, drawer);
			Obj("pelle", 4, 4);
			Script<LittleMarket_caisse_market>(Obj("caisse", -4, -4));
			Script<LittleMarket_dedans>(Obj("caba", 0.42f, 0.55f, C));
			Script<LittleMarket_big_dedant>(Obj("big_caba", 0.42f, 0.55f, C));

			// List: the panel rests at x -0.244 with its content off the right edge and slides by -1.157.
			Script<LittleMarket_panier>(Obj("iconeliste", -0.6f, 0.85f, C));
			var retry = Obj("iconeliste2", -0.35f, 0.85f, C);
			Script<LittleMarket_reessayer>(retry);
			Obj("texteiconeliste", -0.6f, 0.72f, T);
			Obj("texteliste2", 0, -0.13f, T, retry);
			var panel = Obj("listegauche", -0.244f, -0.013f, Parts.Plain);
			Script<LittleMarket_retourliste>(Obj("retourliste", 2.5f, 0.85f, C, panel));
			// The lines rest at y -18.43, the top of the scroll range (new rounds put it back there);
			// its collider covers the lines in view, for dragging; the buttons scroll it too.
			var liste = Obj("liste", 1.8f, -18.43f, C, panel);
			liste.GetComponent<BoxCollider>().center = new Vector3(0.45f, 18.43f, 0);
			liste.GetComponent<BoxCollider>().size = new Vector3(0.9f, 1.7f, 0.15f);
			Script<LittleMarket_scrollliste>(liste);
			for (int i = 1; i <= 60; i++)
			{
				Script<LittleMarket_croixliste>(Obj("croix" + i, 0.8f, 19.23f - 0.12f * (i - 1), C, liste));
				Obj("textcroix" + i, 0.3f, 19.23f - 0.12f * (i - 1), T, liste);
			}
			MainCamera("Main Camera").tag = "Untagged";
			Script<LittleMarket_scroll_haut>(Obj("scroll_haut", 2.45f, 0.5f, C, panel));
			Script<LittleMarket_scroll_bas>(Obj("scroll_bas", 2.45f, -0.5f, C, panel));
			Obj("Textprix", 2.1f, -0.85f, T, panel);
			Script<LittleMarket_payerliste>(Obj("payerliste", 2.5f, -0.85f, C, panel));

			// Till: hand (slides +1.78), wallet with the coin and note piles (slides -1.08), card.
			Script<LittleMarket_payer>(Obj("payer", -1.035f, -0.073f, C));
			var hand = Obj("mainouverte", -2.5f, -0.45f, C, null, 0, 0.3f);
			Script<LittleMarket_move_bras>(Obj("bras", 0, 0, Parts.Plain, hand));
			Obj("mainfermee", -2.5f, -0.8f);
			var wallet = Obj("portemonaie", 1.9f, -0.55f);
			Script<LittleMarket_piece1>(Obj("piece1", -0.3f, 0.1f, C, wallet));
			Script<LittleMarket_piece2>(Obj("piece2", -0.1f, 0.1f, C, wallet));
			Script<LittleMarket_piece10>(Obj("piece10", 0.1f, 0.1f, C, wallet));
			Script<LittleMarket_piece50>(Obj("piece50", 0.3f, 0.1f, C, wallet));
			Script<LittleMarket_billet10>(Obj("billet10", -0.2f, -0.15f, C, wallet));
			Script<LittleMarket_billet20>(Obj("billet20", 0.2f, -0.15f, C, wallet));
			foreach (var p in new[] { "piece1p", "piece2p", "piece10p", "piece50p", "billet10p", "billet20p" })
				Obj(p, 4, 4);
			foreach (var p in new[] { "piecefree1", "piecefree2", "piecefree10", "piecefree50", "billetfree10", "billetfree20" })
				for (int j = 1; j <= 5; j++)
					Obj(p + j, 4, 4, C);
			Script<LittleMarket_cartebleue>(Obj("cartebleue", 0.46f, -1.725f, C));
			// The basket opens the list too: in mode 0 the list icon is hidden.
			Script<LittleMarket_panier>(Obj("panierback", 0.79f, 0.8f, C));
			Obj("icone_porte_monnaie", 1.05f, 0.88f);
			Obj("totaldollars", -0.5f, -0.95f, T);
			Obj("prixmarchandises", 0, -0.95f, T);
			Obj("prixcaisse", 0.5f, -0.95f, T);
			Script<LittleMarket_retourmonaie>(Obj("retour", -1.2f, -0.85f, C));

			// Speech bubble, reward panel, home button, fades, player.
			Obj("bulle", -0.55f, 0.6f);
			Obj("textbulle", -0.55f, 0.6f, T, null, -0.1f);
			var cercle = Obj("cercle", 0, 0.1f, C, null, -9, 0.5f);
			Obj("star", 0, 0, S, cercle, 0.1f);
			for (int i = 1; i <= 4; i++)
				Obj("quard" + i, i % 2 == 1 ? -0.3f : 0.3f, i <= 2 ? 0.3f : -0.3f, S, cercle);
			Obj("newicone", 0, 0.05f, S, cercle, -0.1f);
			Obj("texticone", 0, -0.2f, T, cercle, -0.1f);
			Obj("textnouveau", 0, 0.35f, T, cercle, -0.1f);
			Script<LittleMarket_debloque>(cercle);
			Script<LittleMarket_home>(Obj("home", -1.2f, 0.85f, C));
			Script<LittleMarket_fade2>(Fader("spritefade", -7));
			Script<LittleMarket_fade_general2>(Fader("spritefade_general", -9.5f));
			Obj("avatar", -0.95f, 0.85f);
			Obj("avatarname", -0.95f, 0.7f, T);
		}

		/// <summary>Second form: a camera and one object holding the component, with placeholder Inspector values.</summary>
		static void Component(Type type)
		{
			MainCamera();
			var go = Obj(type.Name, 0, 0, Parts.Plain);
			if (type == typeof(chocoPubDemoGUI))
			{
				// The demo drives an existing chocoPub, its button and the popups.
				chocoPub.GetInstance();
				PopupManager();
				PubButton();
			}
			if (type == typeof(chocoI18N_Debug))
			{
				// A registered text (common strings) that the menu's language buttons redraw.
				Script<chocoI18N_UIText>(Obj("txt_store_failed", 0, 0.5f, Parts.Tmp), t => { t.m_Prefix = chocoI18N.GetCommonPrefix(); t.m_Key = "INAPP_MSG_STORE_FAILED"; });
			}
			if (type == typeof(LittleMarket_backtooxybul))
			{
				// The back button: its camera is "Main Camera", it is tapped on its collider, it clicks through the "BGM" player.
				GameObject.Find("Camera").name = "Main Camera";
				go.AddComponent<BoxCollider>().size = new Vector3(0.15f, 0.15f, 0.15f);
				Script<LittleMarket_BGM>(Obj("BGM", 0, 0, Parts.Plain));
			}
			// chocoPub_Norlatro.Initialize makes its own object, and starts the ad only when the scene has none.
			if (type == typeof(chocoPub_Norlatro))
				return;
			var c = go.AddComponent(type);
			// Textures left to the Inspector (enteremailmodule's four): blank placeholders.
			foreach (var f in type.GetFields().Where(f => f.FieldType == typeof(Texture2D) && f.GetValue(c) == null))
				f.SetValue(c, new Texture2D { name = f.Name, width = 256, height = 64 });
		}
	}
}
