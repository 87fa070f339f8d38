/*
 * Runs the checkout and round-reset flow of one market scene. Each frame, Update first waits out a
 * visible interstitial. It then reacts to shared flags in LittleMarket_globales2: fl_porte_monnaie
 * slides the wallet out and, with index_unloker at 1, raises fini_payer, which a later frame
 * clears before showing the "GAME_OVER" interstitial. In Mode_Game 0, a click on this object's
 * collider resets the checkout props instead. Update_Game chains two delayed steps through
 * wait_update that fade out and then call Init_Depart, which resets shared state and, in modes 1
 * and 2, lays out the stall through Init_Etal_liste, whose MoveCasier and MoveBox coroutines slide
 * the 15 crates and the chosen items into a grid.
 */
using UnityEngine;
using System.Collections;

public class LittleMarket_retourmonaie : MonoBehaviour {
	public Camera m_ViewCamera;
	/// <summary>
	/// Fifteen slot positions stored as x,y pairs, with slot k at indices 2k and 2k+1. They form a
	/// 5-by-3 grid: x runs from -0.88 to 0.88 in 0.44 steps, and the rows sit at y 0, -0.44 and
	/// -0.88. Slot 6 reads indices 12 and 13, giving (-0.44, -0.44); the movers add 0.18 to y.
	/// </summary>
	private static float[] targetpositions = new float[] { -0.88f, 0f, -0.44f, 0f,
			       0.0f, 0f,
			       0.44f, 0f,
			       0.88f, 0f,
			      -0.88f,-0.44f,
			      -0.44f,-0.44f,
			       0.0f,-0.44f,
			       0.44f,-0.44f,
			       0.88f,-0.44f,
			      -0.88f,-0.88f,
			      -0.44f,-0.88f,
			       0.0f,-0.88f,
			       0.44f,-0.88f,
			       0.88f,-0.88f }
		;
		/// <summary>
		/// Sprite names for the 15 items, in the same order as items and boxes; each is the
		/// matching buffer_names_pick entry with " 1" appended.
		/// </summary>
		private static string[] buffer_names     = new string[] { "m_pomme 1",
			   "m_poireau 1",
			   "m_banane 1",
			   "m_poire 1",
			   "m_carotte 1",
			   "m_oignon 1",
			   "m_orange 1",
			   "m_patate 1", 
			   "m_cerise 1",
			   "m_pasteque 1",
			   "m_fraise 1",
			   "m_tomate 1",
			   "m_haricot_vert 1",
			   "m_ananas 1",
			   "m_poivron 1" };
		/// <summary>
		/// Sprite names for pickitems, pickitems_sansombre and each "ombre"+i object, in the same
		/// order as buffer_names.
		/// </summary>
		private static string[] buffer_names_pick = new string[] { "m_pomme",
			   "m_poireau",
			   "m_banane",
			   "m_poire",
			   "m_carotte",
			   "m_oignon",
			   "m_orange",
			   "m_patate", 
			   "m_cerise",
			   "m_pasteque",
			   "m_fraise",
			   "m_tomate",
			   "m_haricot_vert",
			   "m_ananas",
			   "m_poivron" };
	// Use this for initialization

	void Start ()
	{
		// Replaces any Camera set in the Inspector with the one on the object named "Camera";
		// clicks are raycast through it.
		m_ViewCamera  = GameObject.Find ("Camera").GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// fini_payer and fl_porte_monnaie stay set while the ad is up and are handled once it
		// closes; clicks made meanwhile are ignored.
		if(Dalberix.chocoPub.GetInstance().Interstitial_isVisible())
		{
			return;
		}

		RaycastHit hitInfo;
		Ray ray;
		// Scales speeds to a 60 fps frame: at 60 fps frametime is 1 and 24 * frametime is 24; at
		// 30 fps deltaTime is about 0.033, so frametime is 2 and the speed is 48.
		float frametime = Time.deltaTime * 60.0f;
		// The fl_porte_monnaie branch below raises fini_payer when index_unloker is 1, so the
		// interstitial comes at least one frame after the wallet starts to move.
		if(MyProject.Common2.LittleMarket_globales2.fini_payer == 1)
		{
			if(MyProject.Common2.LittleMarket_globales2.Mode_Game >= 1 && MyProject.Common2.LittleMarket_globales2.full == 0 && MyProject.Common2.LittleMarket_globales2.index_unloker == 1)
			{
				// Returning leaves fini_payer at 1, so this check repeats every frame until
				// is_bulle_off reports true; only then are the flags cleared and the interstitial
				// shown.
				if(!LittleMarket_tools2.is_bulle_off())
				{
					return;
				}
				MyProject.Common2.LittleMarket_globales2.oui_non = 0;
				MyProject.Common2.LittleMarket_globales2.popup = 0;

				MyProject.Common2.LittleMarket_globales2.fini_payer = 0;
				StartCoroutine(coShowPub());
			}
			else
			{
				// Every other case clears the flag and shows the interstitial at once, with no
				// wait on is_bulle_off, and oui_non and popup keep their values.
				MyProject.Common2.LittleMarket_globales2.fini_payer = 0;
				StartCoroutine(coShowPub());
			}
			return;
		}
		if(MyProject.Common2.LittleMarket_globales2.fl_porte_monnaie == 1)
		{
			// Cleared first so the wallet slides once per raise of the flag, not on every frame.
			MyProject.Common2.LittleMarket_globales2.fl_porte_monnaie = 0;
			StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("portemonaie", 1.08f, 0.0f, 24.0f * frametime));
			if(MyProject.Common2.LittleMarket_globales2.Mode_Game >= 1)
			{
				// Only in modes 1 and above does the bank card also move, to (0.46, -1.725).
				StartCoroutine(LittleMarket_tools2.MoveSpriteXY("cartebleue", 0.46f, -1.725f, 16.0f * frametime, true , false));
			}
			if(MyProject.Common2.LittleMarket_globales2.index_unloker == 1)
			{
				MyProject.Common2.LittleMarket_globales2.fini_payer = 1;
			}

			return;
		}
		// Modes 1 and up return here, so the click reset below works only in mode 0, the mode
		// where Init_Depart shows payerliste.
		if(MyProject.Common2.LittleMarket_globales2.Mode_Game >= 1)
		{
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
			ray    = m_ViewCamera.ScreenPointToRay( Input.mousePosition );
			// Only clicks whose ray hits this object's own collider, within 100000000 units, reset
			// the checkout.
			if ( GetComponent<Collider>().Raycast ( ray, out hitInfo, 100000000.0f ) )
			{
				// Mostly the same reset as the mode 0 branch of Init_Depart. It adds the wallet
				// and payer slides and restores the goods on the scale and in the basket; caisse,
				// nb_touch and fl_payer go back to 0.
				StartCoroutine(LittleMarket_fade2.Fade(0.0f , 1));

				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("mainouverte", -1.78f , 0.0f, 24.0f * frametime));
 
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("portemonaie", 1.08f, 0.0f, 24.0f * frametime));

				// The slide is started after the placement, so it begins from the placed spot on
				// every click.
				LittleMarket_tools2.Place_objet("payer", -1.035f , -0.073f);
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("payer", -0.4f , 0.0f, 16.0f * frametime));
				LittleMarket_tools2.Change_Sprites_Position("icone_porte_monnaie","panierback");

				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance", 1.65f , 0.0f, 16.0f * frametime));
				MyProject.Common2.LittleMarket_globales2.caisse = 0;
				LittleMarket_tools2.montre_marchandises_balance();
				LittleMarket_tools2.montre_marchandises_panier();
				LittleMarket_payer.nb_touch = 0;
				MyProject.Common2.LittleMarket_globales2.fl_payer = 0;
			}
		}
	}

	/// <summary>
	/// Slides "mainouverte" left by 0.08 per step, one step every 0.03 s, until its local x is at
	/// or below -2.35. There is no final snap, so it can stop up to one step past the target; if it
	/// already starts at or left of -2.35 it ends at once.
	/// </summary>
	public IEnumerator disparitionmain()
	{
		float targetx = -2.35f;
		GameObject obj;

		obj = GameObject.Find("mainouverte");
		
		while (obj.transform.localPosition.x > targetx)
		{
			obj.transform.Translate (-0.08f, 0.0f, 0.0f);
			yield return new WaitForSeconds(0.03f);
		}
	}

	/// <summary>
	/// Asks the ad singleton for the "GAME_OVER" interstitial, then yields one frame; while that ad
	/// is visible, Update returns at its first check.
	/// </summary>
	IEnumerator coShowPub()
	{
		Dalberix.chocoPub.GetInstance().Interstitial_Show("GAME_OVER");
		
		yield return null;
	}


	/// <summary>
	/// Resets all 15 crates and items to the origin, assigns their sprites from the collection of
	/// the "pomme" sprite, then starts the slide-in coroutines. Flags is raised here and cleared by
	/// the MoveBox for the last pos; with nb_Items_tab1 at 0, no MoveBox starts and Flags stays 1.
	/// </summary>
	void Init_Etal()
	{
		GameObject pomme = GameObject.Find("pomme");
		tk2dSprite sprite;

		sprite = pomme.GetComponent<tk2dSprite>();
		tk2dSpriteCollectionData Library_Items = sprite.Collection;

		MyProject.Common2.LittleMarket_globales2.Flags = 1;
		Vector3 vec;
		long i;

		// x and y stay 0 for every object and only z differs, 0 for crates and 0.5 for items, so
		// every object starts at the origin.
		vec.x = 0.0f;
		vec.y = 0.0f;
		for(i = 0L; i < 15L; i++)
		{
			vec.z = 0.0f;
			MyProject.Common2.LittleMarket_globales2.boxes[i].transform.localPosition = vec;
			vec.z = 0.5f;
			MyProject.Common2.LittleMarket_globales2.items[i].transform.localPosition = vec;
			
			sprite = MyProject.Common2.LittleMarket_globales2.items[i].GetComponent<tk2dSprite>();
			sprite.SetSprite(Library_Items, buffer_names[i]);
			
			sprite = MyProject.Common2.LittleMarket_globales2.pickitems[i].GetComponent<tk2dSprite>();
			sprite.SetSprite(Library_Items, buffer_names_pick[i]);
			
			sprite = MyProject.Common2.LittleMarket_globales2.pickitems_sansombre[i].GetComponent<tk2dSprite>();
			sprite.SetSprite(Library_Items, buffer_names_pick[i]);
			
			// pickitems[i] is active only around the Find of "ombre"+i, which returns active
			// objects only, and it ends inactive.
			MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive (true);
			
			GameObject objombre = GameObject.Find("ombre" + i);
			
			sprite = objombre.GetComponent<tk2dSprite>();
			sprite.SetSprite(Library_Items, buffer_names_pick[i]);
			
			MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive (false);
			
			sprite = MyProject.Common2.LittleMarket_globales2.boxes[i].GetComponent<tk2dSprite>();
			sprite.SetSprite ("casier");
		}
		
		// All 15 crates slide whatever nb_Items_tab1 is; only the first nb_Items_tab1 items
		// follow.
		for(i = 0L; i < 15L; i++)
		{
			StartCoroutine(MoveCasier (i));
		}
		
		// Called before any MoveBox starts; each MoveBox takes its slot from buffer_random[pos].
		LittleMarket_tools2.Random_range (MyProject.Common2.LittleMarket_globales2.nb_Items_tab1);
		
		for(i = 0L; i < MyProject.Common2.LittleMarket_globales2.nb_Items_tab1; i++)
		{
			// buffer_items_tab1[i] picks which item sprite moves, and i is its pos, which picks
			// the slot and the coche_tab1 entry.
			StartCoroutine(MoveBox (MyProject.Common2.LittleMarket_globales2.buffer_items_tab1[i], i));
		}
		
	}
	
	/// <summary>
	/// Slides items[index] to slot buffer_random[pos] over 0.5 s, one step every 0.03 s, at z -0.5,
	/// in front of the crates at z 0. For slot 7, ind is 8 and the target is targetpositions[14] =
	/// 0.0 and targetpositions[15] + 0.18 = -0.26, with panel "paneauvalide8".
	/// </summary>
	IEnumerator MoveBox(long index, long pos)
	{
		long ind = MyProject.Common2.LittleMarket_globales2.buffer_random[pos] + 1L;
		float targetx = targetpositions[MyProject.Common2.LittleMarket_globales2.buffer_random[pos] * 2];
		float targety = targetpositions[(MyProject.Common2.LittleMarket_globales2.buffer_random[pos] * 2) + 1] + 0.18f;
		float starttime = Time.time;
		float time = starttime;
		Vector3 vec = new Vector3();
		// Elapsed time is re-read from Time.time after each wait, so slow frames cut the number of
		// steps rather than stretch the 0.5 s.
		while ((time - starttime) < 0.5f)
		{
			vec.x = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targetx, 0.5f);
			vec.y = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targety, 0.5f);
			vec.z =  -0.5f ;
			MyProject.Common2.LittleMarket_globales2.items[index].transform.localPosition = vec;
			// Records the slot number plus one for this pos.
			MyProject.Common2.LittleMarket_globales2.coche_tab1[pos] = ind;

			// If any of the first nb_Items_tab1 entries of stocke_coche_tab1 equals pos, the panel
			// of this item's slot is shown; entries of -1 never match, since pos starts at 0.
			for(long i = 0L; i < MyProject.Common2.LittleMarket_globales2.nb_Items_tab1; i++)
			{
				if(MyProject.Common2.LittleMarket_globales2.stocke_coche_tab1[i] == pos)
				{
					GameObject vobj = GameObject.Find("paneauvalide" + ind);
					LittleMarket_Helper.SetVisible(vobj, true);
				}
			}

			yield return new WaitForSeconds(0.03f);
			
			time = Time.time;
		}
		// The eased steps stop short of the slot, so the item is set on it.
		MyProject.Common2.LittleMarket_globales2.items[index].transform.localPosition = new Vector3(targetx, targety, -0.5f);
		// Only the coroutine for the last pos clears Flags; all of them start in the same frame
		// with the same 0.5 s length.
		if(pos == MyProject.Common2.LittleMarket_globales2.nb_Items_tab1 - 1L)
		{
			MyProject.Common2.LittleMarket_globales2.Flags = 0;
		}
	}
	
	/// <summary>
	/// Slides crate index to slot index, with its panel "paneauvalide"+(index+1) moving along at z
	/// -9.95, then hides the panel. Crate 0 goes to (-0.88, 0.18) and crate 14 to (0.88, -0.70).
	/// </summary>
	IEnumerator MoveCasier(long index)
	{
		long ind = index + 1L;
		// The panel is looked up once, before the loop; if no object has that name, obj is null
		// and the first step throws.
		GameObject obj = GameObject.Find("paneauvalide" + ind);
		float targetx = targetpositions[index * 2];
		float targety = targetpositions[(index * 2) + 1] + 0.18f;
		float starttime = Time.time;
		float time = starttime;
		Vector3 vec = new Vector3();
		
		while ((time - starttime) < 0.5f)
		{
			vec.x = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targetx, 0.5f);
			vec.y = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targety, 0.5f);
			vec.z = 0.0f;
			MyProject.Common2.LittleMarket_globales2.boxes[index].transform.localPosition = vec;
			vec.z = -9.95f;
			obj.transform.localPosition = vec;
			yield return new WaitForSeconds(0.03f);
			
			time = Time.time;
		}
		// The eased steps stop short of the slot, so the crate and its panel are set on it.
		MyProject.Common2.LittleMarket_globales2.boxes[index].transform.localPosition = new Vector3(targetx, targety, 0.0f);
		obj.transform.localPosition = new Vector3(targetx, targety, -9.95f);
		
		// Hiding comes after the final snap, so the panel waits on its slot, hidden, until
		// something shows it.
		LittleMarket_Helper.SetVisible(obj, false);
	}
	
	/// <summary>
	/// Slides "tab1" 0.58 to the left in 0.08 steps, one every 0.01 s, then snaps x to the target,
	/// with y and z taken from the position read before the loop. TAB is set to tab1 before the
	/// first yield, so it already names tab1 while the slide runs.
	/// </summary>
	IEnumerator MoveTab()
	{
		GameObject obj = GameObject.Find("tab1");
		float targetx = obj.transform.localPosition.x  - 0.58f;
		
		MyProject.Common2.LittleMarket_globales2.TAB= obj;
		
		Vector3 vec = obj.transform.localPosition;
		
		while (obj.transform.localPosition.x > targetx)
		{
			obj.transform.Translate (-0.08f, 0.0f, 0.0f);
			yield return new WaitForSeconds(0.01f);
		}
		
		vec.x = targetx;
		obj.transform.localPosition = vec;
	}
	
	/// <summary>
	/// Slides the tab held in TAB 0.58 back to the right, then snaps to the exact x. It reads TAB
	/// before its first yield, so TAB must be non-null when it starts.
	/// </summary>
	IEnumerator MoveTab2()
	{
		GameObject obj = MyProject.Common2.LittleMarket_globales2.TAB;
		float targetx = obj.transform.localPosition.x  + 0.58f;
		
		Vector3 vec = obj.transform.localPosition;
		
		vec.x = targetx;
		
		while (obj.transform.localPosition.x < targetx)
		{
			obj.transform.Translate (0.08f, 0.0f, 0.0f);
			yield return new WaitForSeconds(0.01f);
		}
		obj.transform.localPosition = vec;
	}
	
	
	
	/// <summary>
	/// Runs a delayed step chosen by funct: 0 fades out and schedules step 1 two seconds later, and
	/// 1 rebuilds the round with Init_Depart and fades back in; other values only wait. Started
	/// from Update_Game, Init_Depart runs 0.5 + 2.0 = 2.5 s after the call.
	/// </summary>
	IEnumerator wait_update(float time, int funct)
	{
		yield return new WaitForSeconds(time);
		switch (funct)
		{
		case 0:
			StartCoroutine(LittleMarket_fade_general2.Fade(1.0f , 0.0f));
			StartCoroutine(wait_update(2.0f, 1));
			break;
		case 1:				
			Init_Depart();
			StartCoroutine(LittleMarket_fade_general2.Fade(0.0f, 0.5f));
			StartCoroutine(LittleMarket_fade2.Fade(0.0f , 1));
			break;
		}
		yield return new WaitForSeconds(0.03f);
	}
	
	public void Update_Game()
	{
	 	StartCoroutine(wait_update(0.5f, 0));
	}
	
	/// <summary>
	/// Resets a round by mode. Mode 0 clears the checkout, money, goods, scale and list. Modes 1
	/// and 2 also rebuild the stall, reset the four coche tabs, set nbliste to 5, swap the tab and
	/// merchant into place and refill the list. The method then sets the visibility of the list
	/// icon and payerliste; a Mode_Game outside 0 to 2 changes nothing, those icons included.
	/// </summary>
	void Init_Depart()
	{
		GameObject obj;
		Color coltemp;
		float frametime = Time.deltaTime * 60.0f;
		
		switch (MyProject.Common2.LittleMarket_globales2.Mode_Game)
		{
		case 0:
			StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("mainouverte", -1.78f, 0.0f, 24.0f * frametime)); 
			
			LittleMarket_tools2.Place_objet("payer", -1.035f, -0.073f);
			LittleMarket_tools2.Change_Sprites_Position("icone_porte_monnaie","panierback");
			
			
			StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance", 1.65f , 0.0f, 16.0f * frametime));
			MyProject.Common2.LittleMarket_globales2.caisse = 0;
			LittleMarket_payer.nb_touch = 0;

			// Flags is held at 1 while the clear and list calls below run, and is dropped to 0 at
			// the end of the branch.
			MyProject.Common2.LittleMarket_globales2.Flags = 1;
			LittleMarket_tools2.Clear_marchandises();
			LittleMarket_tools2.Clear_poids();	
			
			LittleMarket_tools2.Place_objet("payer", -1.035f, -0.073f);
			
			LittleMarket_tools2.Clear_Fric();
			LittleMarket_tools2.Clear_marchandises();
			LittleMarket_tools2.Clear_target_balance();
			LittleMarket_tools2.Clear_poids();
			LittleMarket_tools2.InitCaisse();
			
			LittleMarket_tools2.Free_Liste();
			LittleMarket_tools2.Init_liste();
			
			LittleMarket_tools2.Clear_variables();
			
			LittleMarket_tools2.Clear_Coches();
			
			
			obj = GameObject.Find ("mainouverte");
			LittleMarket_Helper.SetVisible(obj,true);
			LittleMarket_tools2.nettoie_main();
			
			MyProject.Common2.LittleMarket_globales2.Flags = 0;

			LittleMarket_tools2.clear_toto();
			LittleMarket_tools2.Play_sfx ("sfx_welcom");
			break;
		case 1:
		case 2:
			obj = GameObject.Find("liste");
			Vector3 vec;
			vec = obj.transform.localPosition;
			// Places the list at y -18.43, keeping its x and z.
			vec.y = -18.43f;
			obj.transform.localPosition = vec;

			MyProject.Common2.LittleMarket_globales2.force_payer = 0;
			MyProject.Common2.LittleMarket_globales2.popup = 0;
			LittleMarket_tools2.close_home();
			Init_Etal_liste();
			MyProject.Common2.LittleMarket_globales2.index_coche_tab1 = 0;
			MyProject.Common2.LittleMarket_globales2.index_coche_tab2 = 0;
			MyProject.Common2.LittleMarket_globales2.index_coche_tab3 = 0;
			MyProject.Common2.LittleMarket_globales2.index_coche_tab4 = 0;
			// Read by the mode 2 case below, where the list icon then shows "5 x".
			MyProject.Common2.LittleMarket_globales2.nbliste = 5;
			// A -1 in stocke_coche_tab1 matches no pos, so the MoveBox coroutines already started
			// by Init_Etal_liste show no panel from their next step on.
			for(long _i = 0; _i < 15; _i++)
			{
				MyProject.Common2.LittleMarket_globales2.stocke_coche_tab1[_i] = -1L;
				MyProject.Common2.LittleMarket_globales2.stocke_coche_tab2[_i] = -1L;
				MyProject.Common2.LittleMarket_globales2.stocke_coche_tab3[_i] = -1L;
				MyProject.Common2.LittleMarket_globales2.stocke_coche_tab4[_i] = -1L;
			}
			LittleMarket_tools2.Clear_Coches();
			StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("mainouverte", -1.78f, 0.0f, 24.0f * frametime)); 
			
			LittleMarket_tools2.Place_objet("payer", -1.035f, -0.073f);
			LittleMarket_tools2.Change_Sprites_Position("icone_porte_monnaie","panierback");
			
			
			StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance", 1.65f , 0.0f, 16.0f * frametime));
			MyProject.Common2.LittleMarket_globales2.caisse = 0;
			LittleMarket_payer.nb_touch = 0;

			MyProject.Common2.LittleMarket_globales2.Flags = 1;
			LittleMarket_tools2.Clear_marchandises();
			LittleMarket_tools2.Clear_poids();	
			
			LittleMarket_tools2.Place_objet("payer", -1.035f, -0.073f);
			
			MyProject.Common2.LittleMarket_globales2.state_game = 1;
			
			MyProject.Common2.LittleMarket_globales2.sbalance = "balance1";
			// A tab moved out in an earlier round is moved back first; then tab1 slides out, unless it is still out.
			obj = GameObject.Find("tab1");
			if(MyProject.Common2.LittleMarket_globales2.TAB != null && MyProject.Common2.LittleMarket_globales2.TAB != obj)
			{
				// Started before MoveTab because MoveTab overwrites TAB with tab1 before its first
				// yield, while MoveTab2 reads TAB before its own; in the other order, the tab
				// moved back would be tab1.
				StartCoroutine("MoveTab2");
			}
			if(MyProject.Common2.LittleMarket_globales2.TAB != obj)
				StartCoroutine("MoveTab");
			
				// Both merchant slides run whether or not the tab moved; the if above covers only
				// the MoveTab call.
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_old_marchands("marchand1", -1.6f , 0.0f, 16.0f * frametime));
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_marchands("marchand1", 1.5f , 0.0f, 16.0f * frametime));
			
			
			LittleMarket_tools2.Clear_Fric();
			LittleMarket_tools2.Clear_target_balance();
			LittleMarket_tools2.Clear_poids();
			LittleMarket_tools2.InitCaisse();
			
			LittleMarket_tools2.Free_Liste();
			LittleMarket_tools2.Init_liste();
			LittleMarket_tools2.Rempli_liste();
			
			LittleMarket_tools2.Clear_variables();
			
			obj = GameObject.Find("mainouverte");
			LittleMarket_Helper.SetVisible(obj,true);
			LittleMarket_tools2.nettoie_main();
			
			MyProject.Common2.LittleMarket_globales2.Flags = 0;
			MyProject.Common2.LittleMarket_globales2.fl_pickup = 0;
			
			LittleMarket_tools2.clear_toto();
			LittleMarket_tools2.Play_sfx ("sfx_welcom");
			break;
		}
		
		obj = GameObject.Find("iconeliste");
		switch (MyProject.Common2.LittleMarket_globales2.Mode_Game)
		{
		case 0:
			LittleMarket_Helper.SetVisible(obj, false);
			obj = GameObject.Find("texteiconeliste");
			LittleMarket_Helper.SetVisible(obj, false);
			break;
		case 1:
			LittleMarket_Helper.SetVisible(obj, true);
			obj = GameObject.Find("texteiconeliste");
			LittleMarket_Helper.SetVisible(obj, false);
			break;
		case 2:
			LittleMarket_Helper.SetVisible(obj, true);
			obj = GameObject.Find("texteiconeliste");
			// ToString("0") prints nbliste with no decimals, so 5 gives "5 x".
			obj.GetComponent<tk2dTextMesh>().text = MyProject.Common2.LittleMarket_globales2.nbliste.ToString("0") + " x";
			
			tk2dTextMesh mesh = obj.GetComponent<tk2dTextMesh>();
			
			coltemp = mesh.color;
			// Only r, g and b are set to black; the alpha read from the mesh is kept.
			coltemp.r = 0.0f;
			coltemp.g = 0.0f;
			coltemp.b = 0.0f;
			mesh.color = coltemp;
			
			// Commit applies the new text and color to the tk2d mesh.
			obj.GetComponent<tk2dTextMesh>().Commit();
			LittleMarket_Helper.SetVisible(obj, true);
			
			obj = GameObject.Find("iconeliste");
			tk2dSprite sprite;
			
			sprite = obj.GetComponent<tk2dSprite>();
			sprite.SetSprite("icone_liste");
			LittleMarket_Helper.SetVisible(obj, true);
			break;
		}
		
		obj = GameObject.Find("payerliste");
		switch (MyProject.Common2.LittleMarket_globales2.Mode_Game)
		{
		// payerliste shows only in mode 0; modes above 2 leave it as it was.
		case 0:
			LittleMarket_Helper.SetVisible(obj, true);
			break;
		case 1:
		case 2:
			LittleMarket_Helper.SetVisible(obj, false);
			break;
		}
	}
	
	/// <summary>
	/// Same layout as Init_Etal but leaves Flags alone. Init_Depart raises Flags after this call
	/// and clears it itself, and the MoveBox for the last pos clears it again when it ends.
	/// </summary>
	void Init_Etal_liste()
	{
		GameObject pomme = GameObject.Find("pomme");
		tk2dSprite sprite;

		sprite = pomme.GetComponent<tk2dSprite>();
		tk2dSpriteCollectionData Library_Items = sprite.Collection;

		Vector3 vec;
		long i;

		vec.x = 0.0f;
		vec.y = 0.0f;
		for(i = 0L; i < 15L; i++)
		{
			vec.z = 0.0f;
			MyProject.Common2.LittleMarket_globales2.boxes[i].transform.localPosition = vec;
			vec.z = 0.5f;
			MyProject.Common2.LittleMarket_globales2.items[i].transform.localPosition = vec;
			
			sprite = MyProject.Common2.LittleMarket_globales2.items[i].GetComponent<tk2dSprite>();
			sprite.SetSprite(Library_Items, buffer_names[i]);
			
			sprite = MyProject.Common2.LittleMarket_globales2.pickitems[i].GetComponent<tk2dSprite>();
			sprite.SetSprite(Library_Items, buffer_names_pick[i]);
			
			sprite = MyProject.Common2.LittleMarket_globales2.pickitems_sansombre[i].GetComponent<tk2dSprite>();
			sprite.SetSprite(Library_Items, buffer_names_pick[i]);
			
			MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive (true);
			
			GameObject objombre = GameObject.Find("ombre" + i);
			
			sprite = objombre.GetComponent<tk2dSprite>();
			sprite.SetSprite(Library_Items, buffer_names_pick[i]);
			
			MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive (false);
			
			sprite = MyProject.Common2.LittleMarket_globales2.boxes[i].GetComponent<tk2dSprite>();
			sprite.SetSprite ("casier");
		}
		
		for(i = 0L; i < 15L; i++)
		{
			StartCoroutine(MoveCasier (i));
		}
		
		LittleMarket_tools2.Random_range (MyProject.Common2.LittleMarket_globales2.nb_Items_tab1);
		
		for(i = 0L; i < MyProject.Common2.LittleMarket_globales2.nb_Items_tab1; i++)
		{
			StartCoroutine(MoveBox (MyProject.Common2.LittleMarket_globales2.buffer_items_tab1[i], i));
		}
	}
}
