/*
 * Opens the tab2 panel of 15 slots when the left mouse button is released over this object's
 * collider, as long as none of the busy flags in LittleMarket_globales2 equals 1. A click on a
 * locked entry only fades in a text bubble, holds it and fades it out. Otherwise Update sets Flags
 * to 1, slides the object in TAB out and tab2 in, moves the marchand3 and tirette_balance sprites,
 * and lays out the slots. The layout sets every crate and item at the origin and gives it its
 * sprites, then runs one tween coroutine per crate and one per chosen item. All state lives in
 * LittleMarket_globales2, and the tweens at index nb_Items_tab2 - 1 set Flags back to 0 when they
 * finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyProject.Common2;

public class LittleMarket_tab2 : MonoBehaviour
{
	public Camera m_ViewCamera;                          
	/// <summary>
	/// Update overwrites ray and hitInfo on every click before its collider test.
	/// </summary>
	public RaycastHit hitInfo;                         
	public Ray ray;

	/// <summary>
	/// Fifteen slot positions stored as x,y pairs, so slot n uses entries 2n and 2n+1. Slots 0-4
	/// sit at y 0.028, 5-9 at y -0.44 and 10-14 at y -0.908, and each row runs x 0, -0.449, 0.898,
	/// 0.449, -0.898. MoveCasier and MoveBox add 0.18 to y, so slot 7 reads entries 14 and 15 and
	/// ends at (0.898, -0.26).
	/// </summary>
	static float[] targetpositions =
	{
	    #region : xpos, ypos;
		  0.0f,  0.027999997f,
		  
		 -0.449f, 0.027999997f,
		  0.898f, 0.027999997f,
		  0.449f, 0.027999997f,
		 -0.898f, 0.027999997f,
		  
		  0.0f,  -0.44f,
		  
		 -0.449f,  -0.44f,
		  0.898f,  -0.44f, 
		  0.449f,  -0.44f, 
		 -0.898f,  -0.44f, 
		 
		 0.0f,  -0.908f,
		 
		 -0.449f,  -0.908f,
		  0.898f,  -0.908f, 
		  0.449f,  -0.908f,
		 -0.898f, -0.908f
		 #endregion
	};
	
	/// <summary>
	/// Item sprite names by item index 0-14. Both Init methods set entry i on items[i].
	/// </summary>
	static string[] buffer_names =
	{
	    "b_viande_hachee",
	    "b_jambon_blanc",
	    "b_jambon_cru",
	    "b_saucisse",
	    "b_escaloppe",
		"b_lard",
		"b_saucisson",
		"b_cote_boeuf",
		"b_roti_boeuf",
		"b_poulet",
		"b_bifteck",
		"b_salami",
		"b_cote_agneau",
		"b_boudin",
		"b_roti_veau"
	};

	/// <summary>
	/// Parallel to buffer_names: entry i goes to pickitems[i], to pickitems_sansombre[i] and to the
	/// ombre object with suffix i.
	/// </summary>
	static string[] buffer_names_pick =
	{
	    "b_viande_hacheep",
	    "b_jambon_blancp",
	    "b_jambon_crup",
	    "b_saucissep",
	    "b_escaloppep",
		"b_lardp",
		"b_saucissonp",
		"b_cote_boeufp",
		"b_roti_boeufp",
		"b_pouletp",
		"b_bifteckp",
		"b_salamip",
		"b_cote_agneaup",
		"b_boudinp",
		"b_roti_veaup"
	};
	
	/// <summary>
	/// Stores the scene object named Camera in the shared global that Update casts its ray from,
	/// replacing any camera stored there before.
	/// </summary>
	void Start () 
	{
	    MyProject.Common2.LittleMarket_globales2.m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}

	/// <summary>
	/// Handles at most one click per frame. If any of fl_payer, Flags, liste, fl_pickup, popup or
	/// assez equals 1, the frame returns at once. Only a button release whose ray hits this
	/// object's own collider does anything.
	/// </summary>
	void Update ()
	{    
	    // Fetched every frame before the guards, so the text is ready for the bubble shown on a
	    // locked click.
	    String languageValue = LittleMarket_languagetreatment.GetTextWithKey("SELLER_locked");
	    
	    if(MyProject.Common2.LittleMarket_globales2.fl_payer == 1)
	    	return;
	    
	    if(MyProject.Common2.LittleMarket_globales2.Flags == 1)
	    	return;
	    
	    if(MyProject.Common2.LittleMarket_globales2.liste == 1)
	    	return;

		if(MyProject.Common2.LittleMarket_globales2.fl_pickup == 1)
			return;
		
		if(MyProject.Common2.LittleMarket_globales2.popup == 1)
			return;
		
		if(MyProject.Common2.LittleMarket_globales2.assez == 1)
			return;
	    
		// Frame-time scale for the sprite moves below. At 60 fps deltaTime is about 1/60, so coef
		// is about 1 and 16*coef about 16; at 30 fps both double, giving about 32.
		float coef = Time.deltaTime* 60.0f;
		if(Input.GetMouseButtonUp(0))
     	{
			// Collider.Raycast tests only this object's collider, so other colliders along the ray
			// neither block the click nor trigger it.
			ray = MyProject.Common2.LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
	        if(GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000.0f))
	        {
				// Entry 1 of valide_marchands gates this panel. At 0 the click shows the
				// SELLER_locked text for 2 s and plays a sound, and no shared state changes.
				if(MyProject.Common2.LittleMarket_globales2.valide_marchands[1] == 0)
				{
		      
	                StartCoroutine(Bulle_on(languageValue,2));
	                LittleMarket_tools2.Play_sfx("sfx_right_change");
				
					return;
				}
				
				LittleMarket_tools2.Play_sfx("sfx_welcom");
				
				// Set before any coroutine starts, so the guard in Update drops further clicks
				// until a crate or item tween clears it.
				MyProject.Common2.LittleMarket_globales2.Flags = 1;
				
				// The previous counter slides back out before this one is stored in TAB by
				// MoveTab. The order depends on MoveTab2 reading TAB when it starts, before
				// MoveTab overwrites it. An open counter stays.
				if(MyProject.Common2.LittleMarket_globales2.TAB != null && MyProject.Common2.LittleMarket_globales2.TAB != gameObject)
	        		StartCoroutine("MoveTab2");

				// MoveTab always works on the object named tab2. When TAB already equals this
				// object, neither slide starts.
				if(MyProject.Common2.LittleMarket_globales2.TAB != gameObject) StartCoroutine("MoveTab");
					
				// When MARCHAND is already set, a move with offset -1.6 starts first; marchand3
				// then gets the +1.5 move in every case.
				if(MyProject.Common2.LittleMarket_globales2.MARCHAND != null)
					StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_old_marchands("marchand3",-1.6f, 0.0f, 16*coef));
				
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_marchands("marchand3",1.5f, 0.0f, 16*coef));
				
				// The point set here is where the 1.65 move on the next line starts, so each
				// opening begins it from (-0.928, -0.141).
				LittleMarket_tools2.Place_objet("tirette_balance", -0.928f, -0.141f);
				
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance", 1.65f, 0.0f, 16*coef));
				
				// Mode_Game 0 leaves the paneauvalide panels as they were. Any other value runs
				// Init_Etal_liste, which hides all 15 panels first and writes no identificateur
				// ids.
				if(MyProject.Common2.LittleMarket_globales2.Mode_Game == 0)
					Init_Etal();
				else
					Init_Etal_liste();
					
				LittleMarket_tools2.Clear_marchandises();
				LittleMarket_tools2.Clear_poids();

                LittleMarket_tools2.Place_objet("payer", -1.035f, -0.073f);

				// Stores 2 and balance3 for this panel; the tab3 script stores 3 and balance4 in
				// the same fields.
				MyProject.Common2.LittleMarket_globales2.state_game = 2;

				MyProject.Common2.LittleMarket_globales2.sbalance = "balance3";

			}
		}
	}
	
	/// <summary>
	/// Lays out the 15 slots for Mode_Game 0. Every crate and item is first set at the local origin
	/// and given its sprites from the collection of the saucisse object. Then one MoveCasier per
	/// slot and one MoveBox per chosen item start. Each crate goes to the slot of its own index,
	/// while each item goes to the slot named by buffer_random.
	/// </summary>
	void Init_Etal()
    {
        long i;
        Vector3 v;
        tk2dSprite sprit, casier;
        tk2dSpriteCollectionData spritecollection;

        // Only the Collection of this sprite is used, as the source for every sprite name set
        // below. If no active object is named saucisse, GameObject.Find returns null and the next
        // line throws.
        GameObject go = GameObject.Find("saucisse");

        sprit = go.GetComponent<tk2dSprite>();
        spritecollection = sprit.Collection;

        v.x = 0.0f;
        v.y = 0.0f;

        for (i = 0; i < 15; i++)
        {
            // While at the origin, crates sit at z 0 and items at z 0.5; later MoveCasier keeps
            // crates at z 0 and MoveBox moves items to z -0.5.
            v.z = 0.0f;

            MyProject.Common2.LittleMarket_globales2.boxes[i].transform.localPosition = v;
            v.z = 0.5f;

            MyProject.Common2.LittleMarket_globales2.items[i].transform.localPosition = v;

            sprit = MyProject.Common2.LittleMarket_globales2.items[i].GetComponent<tk2dSprite>();
            sprit.SetSprite(spritecollection, buffer_names[i]);

            // This layout numbers the item ids 15 to 29: item 0 gets 15 and item 14 gets 29.
            MyProject.Common2.LittleMarket_globales2.items[i].GetComponent<LittleMarket_identificateur>().id = (int)i + 15;

            sprit = MyProject.Common2.LittleMarket_globales2.pickitems[i].GetComponent<tk2dSprite>();
            sprit.SetSprite(spritecollection, buffer_names_pick[i]);

            sprit = MyProject.Common2.LittleMarket_globales2.pickitems_sansombre[i].GetComponent<tk2dSprite>();
            sprit.SetSprite(spritecollection, buffer_names_pick[i]);

            // GameObject.Find skips inactive objects, so turning pickitems[i] on for the ombre
            // lookup lets an ombre object under it be found. It is turned off again below, so all
            // 15 end inactive.
            MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive(true);

            // Shadow names use the 0-based index (ombre0 to ombre14), while panel names use index
            // + 1 (paneauvalide1 to paneauvalide15).
            GameObject ombre = GameObject.Find("ombre" + i);
            sprit = ombre.GetComponent<tk2dSprite>();

            sprit.SetSprite(spritecollection, buffer_names_pick[i]);

            MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive(false);

            casier = MyProject.Common2.LittleMarket_globales2.boxes[i].GetComponent<tk2dSprite>();
            casier.SetSprite("casier2");

        }

        // All 15 crates are tweened, whatever nb_Items_tab2 is.
        for (i = 0; i < 15; i++)
        {
            StartCoroutine(MoveCasier(i));
        }

        // Must run before the MoveBox loop, because each MoveBox reads buffer_random in its first
        // step, before it first yields.
        LittleMarket_tools2.Random_range(MyProject.Common2.LittleMarket_globales2.nb_Items_tab2);

        for (i = 0; i < MyProject.Common2.LittleMarket_globales2.nb_Items_tab2; i++)
        {
            // index is the item taken from buffer_items_tab2[i] and pos is i. The slot then comes
            // from buffer_random[pos], so items and slots are paired by position.
            StartCoroutine(MoveBox(MyProject.Common2.LittleMarket_globales2.buffer_items_tab2[i], i));
        }
    }

    /// <summary>
    /// Slides the object named tab2 left by 0.58, in steps of 0.08 every 0.01 s. Seven steps cover
    /// 0.56 and leave x above the target; the eighth reaches 0.64. The last assignment then sets x
    /// to start - 0.58 and keeps the y and z read at the start.
    /// </summary>
    IEnumerator MoveTab()
    {
        GameObject obj = GameObject.Find("tab2");

        float targetx = obj.transform.localPosition.x - 0.58f;

        MyProject.Common2.LittleMarket_globales2.TAB = obj;
        Vector3 vec = obj.transform.localPosition;

        while (obj.transform.localPosition.x > targetx)
        {
            obj.transform.Translate(-0.08f, 0.0f, 0.0f);
            yield return new WaitForSeconds(0.01f);
        }

        vec.x = targetx;
        obj.transform.localPosition = vec;
    }

    /// <summary>
    /// Tweens crate index from the origin to its slot over 0.5 s, with steps 0.03 s apart. Each
    /// step moves the paneauvalide panel numbered index + 1 to the same x and y at z -9.95. Each
    /// step recomputes the eased x and y from the elapsed time instead of adding increments.
    /// </summary>
    IEnumerator MoveCasier(long index)
    {
        long i = index + 1;
        GameObject obj = GameObject.Find("paneauvalide" + i);
        float starttime = Time.time;

        // Crate 4, for example, reads entries 8 and 9, so its target is (-0.898, 0.208) and its
        // panel is paneauvalide5.
        float targetx = targetpositions[index * 2];
        float targety = targetpositions[index * 2 + 1] + 0.18f;

        float time = Time.time;

        while ((time - starttime) < 0.5f)
        {
            Vector3 vec;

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

        // All 15 crates reach this test, but only the one at index nb_Items_tab2 - 1 clears Flags.
        // When nb_Items_tab2 is above 15, no crate matches and MoveBox clears it.
        if (index == MyProject.Common2.LittleMarket_globales2.nb_Items_tab2 - 1)
        {
            MyProject.Common2.LittleMarket_globales2.Flags = 0;
        }
    }
    /// <summary>
    /// Tweens items[index] from the origin to slot buffer_random[pos] over 0.5 s at z -0.5. On each
    /// step it writes the panel number slot + 1 into coche_tab2[pos]. If any of the first
    /// nb_Items_tab2 entries of stocke_coche_tab2 equals pos, it shows that panel.
    /// </summary>
    IEnumerator MoveBox(long index, long pos)
    {
        // With buffer_random[2] = 4, for instance, i is 5, the target comes from entries 8 and 9
        // as (-0.898, 0.208), and the panel shown is paneauvalide5.
        long i = MyProject.Common2.LittleMarket_globales2.buffer_random[pos] + 1;
        float starttime = Time.time;

        float targetx = targetpositions[MyProject.Common2.LittleMarket_globales2.buffer_random[pos] * 2];
        float targety = targetpositions[MyProject.Common2.LittleMarket_globales2.buffer_random[pos] * 2 + 1] + 0.18f;

        float time = Time.time;

        while ((time - starttime) < 0.5f)
        {
            Vector3 vec;

            vec.x = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targetx, 0.5f);
            vec.y = LittleMarket_Tween.SineEaseOut(time - starttime, 0.0f, targety, 0.5f);
            vec.z = -0.5f;

            MyProject.Common2.LittleMarket_globales2.items[index].transform.localPosition = vec;

            MyProject.Common2.LittleMarket_globales2.coche_tab2[pos] = i;

            long j;

            // The scan repeats on every step, so a pos that enters stocke_coche_tab2 during the
            // tween still gets its panel shown. After the loop ends, nothing more is checked.
            for (j = 0; j < MyProject.Common2.LittleMarket_globales2.nb_Items_tab2; j++)
            {
                if (MyProject.Common2.LittleMarket_globales2.stocke_coche_tab2[j] == pos)
                {
                    GameObject obj = GameObject.Find("paneauvalide" + i);
                    LittleMarket_Helper.SetVisible(obj, true);
                }
            }

            yield return new WaitForSeconds(0.03f);

            time = Time.time;
        }
        // The eased steps stop short of the slot, so the item is set on it.
        MyProject.Common2.LittleMarket_globales2.items[index].transform.localPosition = new Vector3(targetx, targety, -0.5f);

        // pos runs from 0 to nb_Items_tab2 - 1, so exactly one item clears Flags here. MoveCasier
        // may clear it as well, and the second clear changes nothing.
        if (pos == MyProject.Common2.LittleMarket_globales2.nb_Items_tab2 - 1)
        {
            MyProject.Common2.LittleMarket_globales2.Flags = 0;
        }
    }

    /// <summary>
    /// Slides the object held in TAB right by 0.58, mirroring MoveTab: eight 0.08 steps reach 0.64,
    /// then x is set to start + 0.58. TAB must not be null; Update checks this before starting it.
    /// </summary>
    IEnumerator MoveTab2()
    {
        GameObject obj = MyProject.Common2.LittleMarket_globales2.TAB;

        float targetx = obj.transform.localPosition.x + 0.58f;

        Vector3 vec = obj.transform.localPosition;
        vec.x = targetx;

        while (obj.transform.localPosition.x < targetx)
        {
            obj.transform.Translate(0.08f, 0.0f, 0.0f);
            yield return new WaitForSeconds(0.01f);
        }
        obj.transform.localPosition = vec;
    }

    /// <summary>
    /// Same layout as Init_Etal, used when Mode_Game is not 0, with two differences. No
    /// identificateur ids are written, and every paneauvalide panel is hidden before the crates
    /// move, leaving MoveBox to show the panels for positions listed in stocke_coche_tab2.
    /// </summary>
    void Init_Etal_liste()
    {
        long i;
        Vector3 v;
        tk2dSprite sprit, casier;
        tk2dSpriteCollectionData spritecollection;

        GameObject go = GameObject.Find("saucisse");

        sprit = go.GetComponent<tk2dSprite>();
        spritecollection = sprit.Collection;

        v.x = 0.0f;
        v.y = 0.0f;

        for (i = 0; i < 15; i++)
        {
            v.z = 0.0f;

            MyProject.Common2.LittleMarket_globales2.boxes[i].transform.localPosition = v;
            v.z = 0.5f;

            MyProject.Common2.LittleMarket_globales2.items[i].transform.localPosition = v;

            sprit = MyProject.Common2.LittleMarket_globales2.items[i].GetComponent<tk2dSprite>();

            sprit.SetSprite(spritecollection, buffer_names[i]);

            sprit = MyProject.Common2.LittleMarket_globales2.pickitems[i].GetComponent<tk2dSprite>();
            sprit.SetSprite(spritecollection, buffer_names_pick[i]);

            sprit = MyProject.Common2.LittleMarket_globales2.pickitems_sansombre[i].GetComponent<tk2dSprite>();
            sprit.SetSprite(spritecollection, buffer_names_pick[i]);

            MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive(true);

            GameObject ombre = GameObject.Find("ombre" + i);

            sprit = ombre.GetComponent<tk2dSprite>();
            sprit.SetSprite(spritecollection, buffer_names_pick[i]);

            MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive(false);

            casier = MyProject.Common2.LittleMarket_globales2.boxes[i].GetComponent<tk2dSprite>();
            casier.SetSprite("casier2");

        }

        // Panel names start at 1, hence 1 to 15 here, matching index + 1 in MoveCasier.
        for (i = 1; i < 16; i++)
        {
            go = GameObject.Find("paneauvalide" + i);
            LittleMarket_Helper.SetVisible(go, false);
        }

        for (i = 0; i < 15; i++)
        {
            StartCoroutine(MoveCasier(i));
        }

        LittleMarket_tools2.Random_range(MyProject.Common2.LittleMarket_globales2.nb_Items_tab2);

        for (i = 0; i < MyProject.Common2.LittleMarket_globales2.nb_Items_tab2; i++)
        {
            StartCoroutine(MoveBox(MyProject.Common2.LittleMarket_globales2.buffer_items_tab2[i], i));
        }
    }

    /// <summary>
    /// Fades the bubble sprite and its text in together, holds them for time seconds, then starts
    /// Bulle_off. Alpha moves 0.08 per 0.03 s step and is clamped to the target, so the != test
    /// ends on an exact match. From 0 this takes 13 steps: 12 steps reach 0.96, and the 13th gives
    /// 1.04, which is clamped to 1.
    /// </summary>
    IEnumerator Bulle_on(String texte, int time = 0)		
	{
        GameObject obj = GameObject.Find("bulle");
        tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
        Color color = sprt.color;

        GameObject objt = GameObject.Find("textbulle");
        tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();
        // The text takes only its alpha from the bubble color; r, g and b are set to 0, so the
        // text is black at the bubble's transparency.
        Color colort = color;

        colort.r = 0.0f;
        colort.g = 0.0f;
        colort.b = 0.0f;

        float target = 1.0f;

        textmesh.text = texte;
        textmesh.Commit();

	    while(color.a != target)
	    {
	        if (color.a > target)
	        {
	            color.a -= 0.08f;

	            if (color.a < target)
	            {
	                color.a = target;
	            }
	        }
	        else
	        {
	            color.a += 0.08f;

	            if (color.a > target)
	            {
	                color.a = target;
	            }
	        }

	        sprt.color = color;

	        colort.a = color.a;
	        textmesh.color = colort;
			textmesh.Commit();
			yield return new WaitForSeconds(0.03f);
		}

	    // Update passes 2, so the bubble stays fully shown for 2 s; with the default 0, the
	    // fade-out starts at once.
	    if (time != 0)
	    {
	        yield return new WaitForSeconds(time);
	    }

        StartCoroutine(Bulle_off());
    }

    /// <summary>
    /// Fades bubble and text from their current alpha to 0 at 0.04 per 0.03 s step, half the
    /// fade-in rate, which is about 25 steps from full alpha. If the alpha is already 0, the loop
    /// is skipped. At the end test_monnaie is reset to 0.
    /// </summary>
    IEnumerator Bulle_off()
    {
        GameObject obj = GameObject.Find("bulle");
        tk2dSprite sprt = obj.GetComponent<tk2dSprite>();

        Color color = sprt.color;

        GameObject objt = GameObject.Find("textbulle");
        tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();

        Color colort = color;

        colort.r = 0.0f;
        colort.g = 0.0f;
        colort.b = 0.0f;

        float target = 0.0f;

        while (color.a != target)
        {
            if (color.a > target)
            {
                color.a -= 0.04f;

                if (color.a < target)
                {
                    color.a = target;
                }
            }
            else
            {
                color.a += 0.04f;

                if (color.a > target)
                {
                    color.a = target;
                }
            }

            sprt.color = color;

            colort.a = color.a;
            textmesh.color = colort;
            textmesh.Commit();
            yield return new WaitForSeconds(0.03f);
        }
        MyProject.Common2.LittleMarket_globales2.test_monnaie = 0;
    }
}
