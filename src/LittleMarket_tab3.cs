/*
 * Opens the tab3 panel when the left mouse button is released over this object's collider,
 * provided no busy flag in LittleMarket_globales2 equals 1. A click on a locked entry only shows a
 * bubble that fades in, holds and fades out. An accepted click sets Flags to 1, moves the panel in
 * TAB out and tab3 in, moves the marchand4 and tirette_balance sprites, and lays out 15 crates and
 * the chosen items with one tween coroutine each. The same shared fields as the tab2 script are
 * used, with the tab3 counts and buffers, and the tweens at index nb_Items_tab3 - 1 set Flags back
 * to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyProject.Common2;

public class LittleMarket_tab3 : MonoBehaviour
{
	public Camera m_ViewCamera;                          
	public RaycastHit hitInfo;                         
	public Ray ray;
	
	/// <summary>
	/// Slot n is the pair at entries 2n and 2n+1. Three rows of five, at y 0.028, -0.44 and -0.908,
	/// each with x 0, -0.449, 0.898, 0.449, -0.898 in that order. The tweens add 0.18 to y; slot 12
	/// reads entries 24 and 25 and lands at (0.898, -0.728).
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
	/// Sprite names for items 0 to 14; entry i is set on items[i].
	/// </summary>
	static string[] buffer_names =
	{
	    "p_sole",
	    "p_thon",
	    "p_cabillaud",
	    "p_crabe",
	    "p_daurade",
		"p_crevette",
		"p_moule",
		"p_homard",
		"p_rouget",
		"p_st_jacques",
		"p_saumon",
		"p_huitre",
		"p_maquereau",
		"p_pieuvre",
		"p_sardine"
	};
	
	/// <summary>
	/// Entry i names the sprite given to pickitems[i], pickitems_sansombre[i] and the ombre object
	/// with suffix i.
	/// </summary>
	static string[] buffer_names_pick =
	{
	    "p_solep",
	    "p_thonp",
	    "p_cabillaudp",
	    "p_crabep",
	    "p_dauradep",
		"p_crevettep",
		"p_moulep",
		"p_homardp",
		"p_rougetp",
		"p_st_jacquesp",
		"p_saumonp",
		"p_huitrep",
		"p_maquereaup",
		"p_pieuvrep",
		"p_sardinep"
	};
	
	/// <summary>
	/// Puts the scene's Camera object into the global that Update uses for its ray, replacing
	/// whatever was stored there.
	/// </summary>
	void Start () 
	{
	    MyProject.Common2.LittleMarket_globales2.m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}

	/// <summary>
	/// Any of the six busy flags at 1 makes the frame return before input is read. Only a release
	/// of button 0 whose ray hits this object's collider goes on.
	/// </summary>
	void Update ()
	{
	    // Looked up on every frame, before the guards, for the bubble shown on a locked click.
	    String languageValue = LittleMarket_languagetreatment.GetTextWithKey("SELLER_locked");

	    if (MyProject.Common2.LittleMarket_globales2.fl_payer == 1)
	    	return;
	    
	    if(MyProject.Common2.LittleMarket_globales2.Flags == 1)
	    	return;
	    
	    if(MyProject.Common2.LittleMarket_globales2.liste == 1)
	    	return;

		if(MyProject.Common2.LittleMarket_globales2.fl_pickup == 1)
			return;

	    if (MyProject.Common2.LittleMarket_globales2.assez == 1)
	    	return;
	    
	    if (MyProject.Common2.LittleMarket_globales2.popup == 1)
	    	return;
	    
		// Scales the sprite move speeds by frame time: about 1 at 60 fps, so 16*coef is about 16,
		// and about 2 at 30 fps, giving 32.
		float coef = Time.deltaTime*60.0f;
		if(Input.GetMouseButtonUp(0))
     	{
			ray = MyProject.Common2.LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);

	        // Tests this collider alone; colliders of other objects on the same ray neither stop
	        // nor cause a hit.
	        if(GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000.0f))
	        {
				// Entry 2 of valide_marchands decides whether this panel opens. At 0 the click
				// shows the locked text for 2 s with a sound and returns without touching shared
				// state.
				if(MyProject.Common2.LittleMarket_globales2.valide_marchands[2] == 0)
				{
		          
	                StartCoroutine(Bulle_on(languageValue,2));
	                LittleMarket_tools2.Play_sfx("sfx_right_change");
					
					return;
				}
				
				LittleMarket_tools2.Play_sfx("sfx_welcom");
				
				// Blocks every click path guarded by Flags until a crate or item tween at the last
				// index resets it.
				MyProject.Common2.LittleMarket_globales2.Flags = 1;
				
	        	// The old counter has to be read from TAB before MoveTab replaces it with tab3; an open tab3 stays.
	        	if(MyProject.Common2.LittleMarket_globales2.TAB!=null && MyProject.Common2.LittleMarket_globales2.TAB!=gameObject)
	        		StartCoroutine("MoveTab2");

				// MoveTab always finds the object named tab3. A click while TAB already holds this
				// object starts neither slide.
				if(MyProject.Common2.LittleMarket_globales2.TAB!=gameObject) StartCoroutine("MoveTab");
					
				// A stored MARCHAND gets an extra move with offset -1.6 first; marchand4 is moved
				// by +1.5 either way.
				if(MyProject.Common2.LittleMarket_globales2.MARCHAND!=null)
					StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_old_marchands("marchand4",-1.6f, 0.0f, 16*coef));
				
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_marchands("marchand4",1.5f, 0.0f, 16*coef));
				
				// Every opening starts the 1.65 move of tirette_balance from this same point.
				LittleMarket_tools2.Place_objet("tirette_balance", -0.928f, -0.141f);

				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance", 1.65f, 0.0f, 16*coef));
					
				// Both paths skin the slots and tween them the same way; Init_Etal_liste also
				// hides all 15 paneauvalide panels first.
				if(MyProject.Common2.LittleMarket_globales2.Mode_Game == 0)
					Init_Etal();
				else
					Init_Etal_liste();
					
				LittleMarket_tools2.Clear_marchandises();
				LittleMarket_tools2.Clear_poids();

                LittleMarket_tools2.Place_objet("payer", -1.035f, -0.073f);
					
				// Stores 3 and balance4 for this panel, where the tab2 script stores 2 and
				// balance3.
				MyProject.Common2.LittleMarket_globales2.state_game = 3;

				MyProject.Common2.LittleMarket_globales2.sbalance = "balance4";
			}
		}
	}
	
	/// <summary>
	/// Sets up the 15 slots when Mode_Game is 0. Each crate and item returns to the origin and gets
	/// its sprites from the cabillaud object's collection. Then all crates tween to the slot of
	/// their own index, and the chosen items tween to the slots given by buffer_random.
	/// </summary>
	void Init_Etal()
    {
        long i;
        Vector3 v;
        tk2dSprite sprit, casier;
        tk2dSpriteCollectionData spritecollection;

        // Used only for its Collection. If no active object is named cabillaud, Find returns null
        // and reading the sprite throws.
        GameObject go = GameObject.Find("cabillaud");

        sprit = go.GetComponent<tk2dSprite>();
        spritecollection = sprit.Collection;

        v.x = 0.0f;
        v.y = 0.0f;

        for (i = 0; i < 15; i++)
        {
            // Crates start at z 0 and items at z 0.5 on the shared origin; the tweens then keep
            // crates at 0 and put items at -0.5.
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

            // The pick sprite is made active only while the ombre object is looked up, because
            // GameObject.Find skips inactive objects. It is deactivated again right after, so
            // every pickitems entry ends inactive.
            MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive(true);

            // ombre names count from 0, while paneauvalide names count from 1.
            GameObject ombre = GameObject.Find("ombre" + i);

            sprit = ombre.GetComponent<tk2dSprite>();
            sprit.SetSprite(spritecollection, buffer_names_pick[i]);

            MyProject.Common2.LittleMarket_globales2.pickitems[i].SetActive(false);

            casier = MyProject.Common2.LittleMarket_globales2.boxes[i].GetComponent<tk2dSprite>();
            casier.SetSprite("casier3");
        }

        // All 15 crates move, independent of nb_Items_tab3.
        for (i = 0; i < 15; i++)
        {
            StartCoroutine(MoveCasier(i));
        }

        // Runs before MoveBox starts, since each MoveBox reads buffer_random before its first
        // yield.
        LittleMarket_tools2.Random_range(MyProject.Common2.LittleMarket_globales2.nb_Items_tab3);

        for (i = 0; i < MyProject.Common2.LittleMarket_globales2.nb_Items_tab3; i++)
        {
            // Item buffer_items_tab3[i] is sent to the slot buffer_random[i], so items and slots
            // pair up by position i.
            StartCoroutine(MoveBox(MyProject.Common2.LittleMarket_globales2.buffer_items_tab3[i], i));
        }
    }
	
	/// <summary>
	/// Moves the object named tab3 left by 0.58 and records it in TAB before the first yield. Steps
	/// of 0.08 every 0.01 s stop after the eighth, at 0.64, and the final assignment sets x exactly
	/// to start - 0.58 with the original y and z.
	/// </summary>
	IEnumerator MoveTab()
	{
        GameObject obj = GameObject.Find("tab3");

        float targetx = obj.transform.localPosition.x - 0.58f;


        MyProject.Common2.LittleMarket_globales2.TAB = obj;

        Vector3 vec = obj.transform.localPosition;

		while(obj.transform.localPosition.x>targetx)
		{
			obj.transform.Translate(-0.08f, 0.0f, 0.0f);
	        yield return new WaitForSeconds(0.01f);
		}
		
		vec.x = targetx;
		obj.transform.localPosition = vec;
	}

	/// <summary>
	/// Over 0.5 s, in steps 0.03 s apart, eases crate index from the origin to its slot. The
	/// paneauvalide panel numbered index + 1 moves with it at z -9.95. For index 0, the target is
	/// (0, 0.208) and the panel is paneauvalide1.
	/// </summary>
	IEnumerator MoveCasier(long index)
    {
        long i = index + 1;
        GameObject obj = GameObject.Find("paneauvalide" + i);
        float starttime = Time.time;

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
        
        // Of the 15 crates, only index nb_Items_tab3 - 1 clears Flags. With more than 15 items no
        // crate matches, and the clear comes from MoveBox.
        if(index==MyProject.Common2.LittleMarket_globales2.nb_Items_tab3-1)
        {
            MyProject.Common2.LittleMarket_globales2.Flags = 0;
        }
	}
    
    /// <summary>
    /// Eases items[index] to slot buffer_random[pos] over 0.5 s at z -0.5. Each step stores slot +
    /// 1 in coche_tab3[pos] and shows that paneauvalide panel when pos appears among the first
    /// nb_Items_tab3 entries of stocke_coche_tab3.
    /// </summary>
    IEnumerator MoveBox(long index, long pos)
    {
        // If buffer_random[pos] is 9, i is 10, the target comes from entries 18 and 19 as (-0.898,
        // -0.26), and the panel is paneauvalide10.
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

            MyProject.Common2.LittleMarket_globales2.coche_tab3[pos] = i;

            long j;

            // Checked on every tween step, so a pos added to stocke_coche_tab3 before the 0.5 s
            // end still shows its panel.
            for (j = 0; j < MyProject.Common2.LittleMarket_globales2.nb_Items_tab3; j++)
            {
                if (MyProject.Common2.LittleMarket_globales2.stocke_coche_tab3[j] == pos)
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

        // Only the item at pos nb_Items_tab3 - 1 resets Flags here; if MoveCasier has already done
        // so, this repeat has no effect.
        if (pos == MyProject.Common2.LittleMarket_globales2.nb_Items_tab3 - 1)
        {
            MyProject.Common2.LittleMarket_globales2.Flags = 0;
        }
    }

    /// <summary>
    /// Moves the object held in TAB right by 0.58, with eight 0.08 steps and a final set to start +
    /// 0.58. Update makes sure TAB is not null before starting it.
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
    /// Fades the bubble and its text to full alpha at 0.08 per 0.03 s step, waits time seconds,
    /// then starts Bulle_off. Clamping to the target makes the != loop end exactly: from alpha 0 it
    /// stops after 13 steps.
    /// </summary>
    IEnumerator Bulle_on(string texte, int time = 0)		
	{
        GameObject obj = GameObject.Find("bulle");
        tk2dSprite sprt = obj.GetComponent<tk2dSprite>();
        Color color = sprt.color;

        GameObject objt = GameObject.Find("textbulle");
        tk2dTextMesh textmesh = objt.GetComponent<tk2dTextMesh>();
        // Only the alpha of this copy follows the bubble; its color is set to black below.
        Color colort = color;

        colort.r = 0.0f;
		colort.g = 0.0f;
		colort.b = 0.0f;

		float target = 1.0f;
		
        textmesh.text = texte;
        textmesh.Commit();
		
		while(color.a != target)
		{
			if(color.a>target)
			{
				color.a -= 0.08f;
				
				if(color.a < target)
				{
					color.a = target;
				}
			}
			else
			{
				color.a += 0.08f;
				
				if(color.a > target)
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

        // Update passes 2, giving a 2 s hold; with 0 the fade-out begins right away.
        if (time != 0)
            yield return new WaitForSeconds(time);

        StartCoroutine(Bulle_off());
    }
    
    /// <summary>
    /// Fades the bubble and text out at 0.04 per 0.03 s step, about 25 steps from full alpha, and
    /// stops at once if the alpha is already 0. At the end it sets test_monnaie to 0.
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

    /// <summary>
    /// Slot setup used when Mode_Game is not 0. It matches Init_Etal, but first hides all 15
    /// paneauvalide panels, so MoveBox decides which panels appear.
    /// </summary>
    void Init_Etal_liste()
    {
        long i;
        Vector3 v;
        tk2dSprite sprit, casier;
        tk2dSpriteCollectionData spritecollection;

        GameObject go = GameObject.Find("cabillaud");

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
            casier.SetSprite("casier3");
        }

        // Panel numbers 1 to 15 match index + 1 in MoveCasier and slot + 1 in MoveBox.
        for (i = 1; i < 16; i++)
        {
            go = GameObject.Find("paneauvalide" + i);
            LittleMarket_Helper.SetVisible(go, false);
        }

        for (i = 0; i < 15; i++)
        {
            StartCoroutine(MoveCasier(i));
        }

        LittleMarket_tools2.Random_range(MyProject.Common2.LittleMarket_globales2.nb_Items_tab3);

        for (i = 0; i < MyProject.Common2.LittleMarket_globales2.nb_Items_tab3; i++)
        {
            StartCoroutine(MoveBox(MyProject.Common2.LittleMarket_globales2.buffer_items_tab3[i], i));
        }
    }
}
