/*
 * Runs the unlock reveal screen. Each frame it reads the shared flag LittleMarket_globales2.gagne.
 * In a non-zero game mode, gagne 1 normally leads to Make_bonus, which reveals the next entry of
 * LittleMarket_tools2.unlocker, tints the star and four quads, shows "cercle" and moves gagne to
 * 2. While the reveal is up the star spins, and a left click on this object's collider reaches
 * at_game. at_game either sets gagne back to 1 for another reveal (after a vendor unlock, un_autre
 * is 1) or closes the frame, advances the level index for the mode and saves. In mode 0 a win only
 * clears gagne and sends Update_Game to "retour".
 */
using UnityEngine;
using MyProject.Common2;
/// <summary>
/// The object carrying this script needs a Collider, because at_game raycasts against
/// GetComponent&lt;Collider&gt;() and would throw on null when the player clicks.
/// </summary>
public class LittleMarket_debloque : MonoBehaviour {
    /// <summary>
    /// Euler angles for the star. Only z changes, dropping by 2 each frame the spin runs. This
    /// class never wraps it, so after 180 frames z is -360 (one full turn) and it keeps going more
    /// negative.
    /// </summary>
    public Vector3 vec;
    /// <summary>
    /// Set in Start from the object named "Camera". Each left click uses it to turn the mouse
    /// position into a world ray.
    /// </summary>
    public Camera m_ViewCamera;
    /// <summary>
    /// Out target of the collider Raycast in at_game, overwritten on every click that hits.
    /// </summary>
    public RaycastHit hitInfo;
    /// <summary>
    /// Rebuilt on each left click in Update just before at_game runs, so at_game always tests the
    /// ray of the current click rather than an older one.
    /// </summary>
    public Ray ray;
	/// <summary>
	/// The spinning star, found once in Start. Make_bonus declares a local also named obj, which
	/// hides this field, so its "newicone" lookups never replace the star reference used by Update.
	/// </summary>
	public GameObject obj;
	/// <summary>
	/// Scratch reference reused for the "retour" and "cercle" lookups. It holds whichever object
	/// was looked up last and carries no state between frames that anything relies on.
	/// </summary>
	public GameObject objc;
	// Use this for initialization
	void Start () {
		// GameObject.Find matches active objects by name and returns null when none matches. A
		// missing "Camera" throws here, and a missing "star" leaves obj null, so the rotation in
		// Update throws later.
		m_ViewCamera = GameObject.Find ("Camera").GetComponent<Camera> ();
		obj = GameObject.Find ("star");
		// Zeroes the angle whenever the component starts, so the first spinning frame sets z to
		// -2.
		vec.x = 0f;
		vec.y= 0f;
		vec.z = 0f;
	}
	
	// Update is called once per frame
	void Update () {
			// Mode 0 skips the whole reveal. A win only clears gagne and refreshes through
			// "retour", with no unlock, no spin and no click handling.
			if (LittleMarket_globales2.Mode_Game == 0) {
				if (LittleMarket_globales2.gagne == 1) {
					// Clearing gagne before the message makes this a one-shot per win. Without it,
					// Update_Game would be sent on every frame while gagne stayed 1.
					LittleMarket_globales2.gagne = 0;
					objc = GameObject.Find("retour");
					// SendMessage calls Update_Game on every component of "retour" that defines
					// it. With the default options Unity logs an error if no component has such a
					// method.
					objc.SendMessage("Update_Game");
				}
			}
			else {
            	 // gagne is a small state machine shared with at_game. 1 asks for a reveal, 2
            	 // means a reveal is shown and waits for a click, 0 means the screen is closed.
            	 if (LittleMarket_globales2.gagne == 1) {
            	     // Make_bonus advances index_unloker after each reveal, so a value of 1 here
            	     // follows the first reveal when the walk starts at 0. With full at 0, the
            	     // step waits on oui_non instead of calling Make_bonus.
            	     if(LittleMarket_globales2.index_unloker==1 && LittleMarket_globales2.full==0){
					// ici iem et non bonus
						if(LittleMarket_globales2.oui_non==0){
							// oui_non at 0 closes the frame without revealing anything. Setting it
							// to -1 afterwards stops a later pass through this branch from closing
							// again on a left-over 0.
							LittleMarket_globales2.gagne = 0;
							// fermeture du cadre
							objc = GameObject.Find("retour");
							objc.SendMessage("Update_Game");
							objc = GameObject.Find("cercle");
							LittleMarket_Helper.SetVisible(objc,false);
							LittleMarket_tools2.Play_sfx("clic_sfx");
							LittleMarket_globales2.oui_non=-1;
						}
						else{
							// Any other oui_non value, -1 included, calls pop_up_achete. While
							// gagne stays 1 and oui_non stays non-zero, this branch runs again on
							// every frame.
							LittleMarket_tools2.pop_up_achete();
						 }
						// Leaving here skips the spin and the mouse check for this frame, so
						// clicks cannot reach at_game while this branch is active.
						return;
				 }
				else{
					// on peux deja recuperer le bonus
             	  Make_bonus();
             	  // Moving gagne to 2 straight after Make_bonus makes the reveal happen once.
             	  // Without it, every frame would consume another unlocker entry. at_game now
             	  // waits for a click.
             	  LittleMarket_globales2.gagne = 2;
             	  // affiche du cadre lk
		          objc = GameObject.Find("cercle");
		          // Shows the frame around the revealed icon. Both close paths, the oui_non branch
		          // above and the close branch in at_game, hide it again.
		          LittleMarket_Helper.SetVisible(objc,true);
				}
            	}
            	// The spin is counted per frame, not per second: 2 degrees a frame, so at 60
            	// frames per second one turn takes 3 seconds. It also runs while gagne is 0 or 2.
            	vec.z -= 2f;
            	// Quaternion.Euler accepts angles below -360, so the ever-decreasing z still
            	// yields a valid rotation about z.
            	Quaternion rotation = Quaternion.Euler(vec);
            	// localRotation turns the star relative to its parent, so the spin follows the
            	// parent if the parent moves.
            	obj.transform.localRotation = rotation;
            
            	// GetMouseButtonDown(0) is true only on the frame the primary button goes down, so
            	// holding the button does not call at_game again.
            	if(Input.GetMouseButtonDown (0)) {
              	  // The ray must be stored before at_game is called, because at_game reads the ray
              	  // field instead of taking it as an argument.
              	  ray = m_ViewCamera.ScreenPointToRay (Input.mousePosition);
               at_game();
            	}
			}
		    
	
	}	
	
    /// <summary>
    /// Reveals the unlocker entry at index_unloker and records it in the shared state. Vendor codes
    /// flag a seller slot in valide_marchands and set un_autre to 1, so the next click reveals
    /// again. Goods codes append to one of four buffers and set un_autre to 0, so the next click
    /// closes. Code -1 and unmatched codes change no state but the index. index_unloker moves on in
    /// every case, so two calls reveal two consecutive entries.
    /// </summary>
    void Make_bonus()  
    {
      tk2dSprite sprite;
      GameObject obj;
      // i is a long, and C# array indexing accepts a long, so the loops below use it as an index
      // directly.
      long i;
      // unlocker is indexed without a bounds check, so index_unloker has to stay inside that
      // array. The list is consumed in order as index_unloker grows.
      int code=LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
        // The sound plays before the switch, so it also plays for -1 and for codes no case
        // matches.
        LittleMarket_tools2.Play_sfx("sfx_new");
        // Case labels must be constants and duplicate labels do not compile, so each
        // LittleMarket_Constants2 code below is distinct. The tint follows the prefix: b_ gets
        // ROUGE (1,0,0), p_ BLEU (0,0,1), c_ JAUNE (1,1,0) and m_ VERT (0,1,0).
        switch (code) {
            // Vendor unlock. The icon is drawn at scale 1 from the interface collection, unlike
            // goods, which are drawn at 2.5. Slot 1 of valide_marchands is flagged before
            // update_marchands is called.
            case LittleMarket_Constants2.b_vendor: // boucher
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                // Vendor icons come from data_interface. Goods icons come from a per-seller
                // collection: data_fruits, data_boucher, data_poissonier or data_fromager.
                sprite.SetSprite(LittleMarket_globales2.data_interface, "02_tirette_b");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("SELLER_NEW_boucherie"));
                // Slots are 1 for b_vendor, 2 for p_vendor and 3 for c_vendor. This method never
                // writes slot 0.
                LittleMarket_globales2.valide_marchands[1] = 1;
                LittleMarket_tools2.update_marchands();
                // at_game reads un_autre 1 and turns the click on this reveal into gagne 1 instead
                // of a close. Make_bonus then runs again for the next entry, unless the
                // index_unloker 1 and full 0 check in Update takes over.
                LittleMarket_globales2.un_autre = 1;

                break;
            // Same path as b_vendor, with the blue tint, the "02_tirette_p" sprite and slot 2.
            case LittleMarket_Constants2.p_vendor://poissoni
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_interface, "02_tirette_p");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("SELLER_NEW_poissonnerie"));
                LittleMarket_globales2.valide_marchands[2] = 1;
                LittleMarket_tools2.update_marchands();

                // Also a vendor unlock, so another reveal follows the click.
                LittleMarket_globales2.un_autre = 1;

                break;
            // Same path as the other vendors, with the yellow tint and slot 3.
            case LittleMarket_Constants2.c_vendor://ceremerie
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_interface, "02_tirette_c");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("SELLER_NEW_ceremerie"));
                LittleMarket_globales2.valide_marchands[3] = 1;
                LittleMarket_tools2.update_marchands();

                // A click after this vendor reveal also asks for the next entry.
                LittleMarket_globales2.un_autre = 1;

                break;
            // Goods of tab1 use no offset. The unlocker code is stored as is and is itself the
            // index into items_valide_tab1.
            case LittleMarket_Constants2.m_orange://orange
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                // Goods icons are enlarged 2.5 times on x and y, with z left at 1 since the sprite
                // is flat.
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_orange");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_orange"));

                // Append by bumping the count and then writing at count - 1. With nb_Items_tab1 at
                // 3, the count becomes 4 and the code lands in buffer_items_tab1[3]. The buffer
                // needs room for that slot or the write throws.
                LittleMarket_globales2.nb_Items_tab1++;
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                // Re-marks every buffered code, not only the new one. After the loop,
                // items_valide_tab1 holds a 1 for each code in buffer_items_tab1[0..count-1],
                // whatever it held before for those codes.
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                // nb_items_valide_tab1 is zeroed on each tab1 unlock. It is separate from
                // nb_Items_tab1, which keeps the buffer count.
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                // un_autre 0 lets the next click in at_game close the reveal, advance the level
                // and save.
                LittleMarket_globales2.un_autre = 0;
                break;
            // Same tab1 path as m_orange: green tint, fruits sprite, code stored without an
            // offset.
            case LittleMarket_Constants2.m_patate://patate
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_patate");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_patate"));
                LittleMarket_globales2.nb_Items_tab1++;
                // Written at the new last slot. Because the count was bumped one line earlier,
                // nothing already in the buffer is overwritten.
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.m_poivron://poivron
                // Tab1 again. Unlocking the same code twice would append it twice, and the loop
                // would flag the same index twice.
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_poivron");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_poivron"));

                LittleMarket_globales2.nb_Items_tab1++;
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.m_ananas://ananas
                // Tab1 goods. Only the sprite name and the text key differ from the cases above.
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_ananas");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_ananas"));

                LittleMarket_globales2.nb_Items_tab1++;
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.m_haricot_vert://haricot vert
                // Tab1 goods, with the same append and re-mark steps.
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_haricot_vert");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_haricot_vert"));

                LittleMarket_globales2.nb_Items_tab1++;
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.m_tomate://tomate
                // Tab1 goods. un_autre 0 makes this the last reveal before the close.
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_tomate");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_tomate"));

                LittleMarket_globales2.nb_Items_tab1++;
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.m_fraise://fraise
                // Tab1 goods on the green tint.
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_fraise");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_fraise"));

                LittleMarket_globales2.nb_Items_tab1++;
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.m_cerise://cerise
                // Tab1 goods.
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_cerise");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_cerise"));

                LittleMarket_globales2.nb_Items_tab1++;
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.m_pasteque://pasteque
                // Last tab1 case. The tab2 goods below use a different offset.
                Make_color(LittleMarket_Constants2.VERT);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fruits, "m_pasteque");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_m_pasteque"));

                LittleMarket_globales2.nb_Items_tab1++;
                LittleMarket_globales2.buffer_items_tab1[LittleMarket_globales2.nb_Items_tab1 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker];
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab1; i++)
                {
                    LittleMarket_globales2.items_valide_tab1[LittleMarket_globales2.buffer_items_tab1[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab1 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            // Tab2 goods subtract 15 and use the data_boucher collection. A code of 18 would be
            // stored as 3 and flag items_valide_tab2[3]. A code under 15 would give a negative
            // index and throw.
            case LittleMarket_Constants2.b_saucisson://saucicon
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_saucisson");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_saucisson"));

                LittleMarket_globales2.nb_Items_tab2++;
                // The same unlocker entry read into code above is read again here, so it equals
                // code before the offset is applied.
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    // Re-flags every code held in buffer_items_tab2, so items_valide_tab2 mirrors
                    // the buffer up to nb_Items_tab2.
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                // nb_items_valide_tab2 is zeroed on every tab2 unlock, separate from the buffer
                // count.
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.b_cote_boeuf://cote boeuf
                // Tab2 goods, red tint, offset 15.
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_cote_boeuf");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_cote_boeuf"));

                LittleMarket_globales2.nb_Items_tab2++;
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.b_roti_boeuf://roti boeuf
                // Tab2 goods.
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_roti_boeuf");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_roti_boeuf"));

                LittleMarket_globales2.nb_Items_tab2++;
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.b_poulet://poulet
                // Tab2 goods.
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_poulet");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_poulet"));

                LittleMarket_globales2.nb_Items_tab2++;
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.b_bifteck://bifteck
                // Tab2 goods.
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_bifteck");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_bifteck"));

                LittleMarket_globales2.nb_Items_tab2++;
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.b_salami://salami
                // Tab2 goods. This case has no blank line before the append, but the steps are the
                // same.
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_salami");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_salami"));
                LittleMarket_globales2.nb_Items_tab2++;
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.b_cote_agneau://cote agneau
                // Tab2 goods.
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_cote_agneau");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_cote_agneau"));

                LittleMarket_globales2.nb_Items_tab2++;
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.b_boudin://boudin
                // Tab2 goods.
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_boudin");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_boudin"));

                LittleMarket_globales2.nb_Items_tab2++;
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.b_roti_veau://roti veau
                // Last tab2 case before the tab3 goods.
                Make_color(LittleMarket_Constants2.ROUGE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_boucher, "b_roti_veau");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_b_roti_veau"));

                LittleMarket_globales2.nb_Items_tab2++;
                LittleMarket_globales2.buffer_items_tab2[LittleMarket_globales2.nb_Items_tab2 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker]-15;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab2; i++)
                {
                    LittleMarket_globales2.items_valide_tab2[LittleMarket_globales2.buffer_items_tab2[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab2 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            // Tab3 goods subtract 30, use the data_poissonier collection and the blue tint. A code
            // of 34 would be stored as 4.
            case LittleMarket_Constants2.p_moule://moule
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_moule");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_moule"));

                LittleMarket_globales2.nb_Items_tab3++;
                // The offset keeps tab3 indices starting from 0 if the tab3 codes start at 30. A
                // lower code would index items_valide_tab3 below zero and throw.
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    // Every code in buffer_items_tab3 up to nb_Items_tab3 is flagged again on each
                    // tab3 unlock.
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.p_homard://homard
                // Tab3 goods.
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_homard");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_homard"));

                LittleMarket_globales2.nb_Items_tab3++;
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.p_rouget://rouget
                // Tab3 goods.
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_rouget");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_rouget"));

                LittleMarket_globales2.nb_Items_tab3++;
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.p_st_jacques://st jac
                // Tab3 goods.
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_st_jacques");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_st_jacques"));

                LittleMarket_globales2.nb_Items_tab3++;
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.p_saumon://saummon
                // Tab3 goods.
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_saumon");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_saumon"));

                LittleMarket_globales2.nb_Items_tab3++;
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.p_huitre://huitre
                // Tab3 goods.
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_huitre");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_huitre"));

                LittleMarket_globales2.nb_Items_tab3++;
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.p_maquereau://maquereau
                // Tab3 goods.
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_maquereau");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_maquereau"));

                LittleMarket_globales2.nb_Items_tab3++;
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.p_pieuvre://pieuvre
                // Tab3 goods.
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_pieuvre");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_pieuvre"));

                LittleMarket_globales2.nb_Items_tab3++;
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.p_sardine://sardine
                // Last tab3 case.
                Make_color(LittleMarket_Constants2.BLEU);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_poissonier, "p_sardine");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_p_sardine"));

                LittleMarket_globales2.nb_Items_tab3++;
                LittleMarket_globales2.buffer_items_tab3[LittleMarket_globales2.nb_Items_tab3 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 30;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab3; i++)
                {
                    LittleMarket_globales2.items_valide_tab3[LittleMarket_globales2.buffer_items_tab3[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab3 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            // Tab4 goods subtract 45, use the data_fromager collection and the yellow tint. A code
            // of 45 would be stored as 0 and flag items_valide_tab4[0].
            case LittleMarket_Constants2.c_lait://lait
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_lait");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_lait"));

                LittleMarket_globales2.nb_Items_tab4++;
                // Code minus 45 gives the tab4 index. Codes from other tabs routed here would land
                // on the wrong slot or outside the array.
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    // Each buffered tab4 code is flagged again, keeping items_valide_tab4 in step
                    // with buffer_items_tab4.
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                // nb_items_valide_tab4 is zeroed on every tab4 unlock.
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.c_roquefort://rocquefore
                // Tab4 goods.
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_roquefort");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_roquefort"));

                LittleMarket_globales2.nb_Items_tab4++;
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.c_morbier://Morbier
                // Tab4 goods.
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_morbier");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_morbier"));

                LittleMarket_globales2.nb_Items_tab4++;
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.c_camembert://camembert
                // Tab4 goods.
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_camembert");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_camembert"));

                LittleMarket_globales2.nb_Items_tab4++;
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.c_rape://rape
                // Tab4 goods.
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_rape");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_rape"));

                LittleMarket_globales2.nb_Items_tab4++;
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.c_buche_chevre://chevre
                // Tab4 goods.
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_buche_chevre");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_buche_chevre"));

                LittleMarket_globales2.nb_Items_tab4++;
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.c_brie://brie
                // Tab4 goods.
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_brie");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_brie"));

                LittleMarket_globales2.nb_Items_tab4++;
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.c_edam://Edam
                // Tab4 goods.
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_edam");
                LittleMarket_tools2.Change_Texte_Texte("texticone", LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_edam"));

                LittleMarket_globales2.nb_Items_tab4++;
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            case LittleMarket_Constants2.c_emmental://emmental
                // Last tab4 case. Here Change_Texte_Texte has no space after the first comma, with
                // no effect on behaviour.
                Make_color(LittleMarket_Constants2.JAUNE);
                obj = GameObject.Find("newicone");
                obj.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                sprite = obj.GetComponent<tk2dSprite>();
                sprite.SetSprite(LittleMarket_globales2.data_fromager, "c_emmental");
                LittleMarket_tools2.Change_Texte_Texte("texticone",LittleMarket_languagetreatment.GetTextWithKey("GOODS_c_emmental"));

                LittleMarket_globales2.nb_Items_tab4++;
                LittleMarket_globales2.buffer_items_tab4[LittleMarket_globales2.nb_Items_tab4 - 1] = LittleMarket_tools2.unlocker[LittleMarket_globales2.index_unloker] - 45;
                for (i = 0; i < LittleMarket_globales2.nb_Items_tab4; i++)
                {
                    LittleMarket_globales2.items_valide_tab4[LittleMarket_globales2.buffer_items_tab4[i]] = 1;
                }
                LittleMarket_globales2.nb_items_valide_tab4 = 0;
                LittleMarket_globales2.un_autre = 0;
                break;
            // -1 is matched by name but behaves like default. Only the sound above and the index
            // advance below happen, un_autre keeps its earlier value, and the icon and tint are
            // left as they were.
            case -1:

                break;
            // Any code not listed falls here, with the same result as -1.
            default:

                break;
        }
        // Runs after every case, so each call consumes exactly one unlocker entry whatever its
        // code.
        LittleMarket_globales2.index_unloker++;
    }
	
	/// <summary>
	/// Tints the star and the four quad sprites with one of four colours chosen by c. The star's
	/// current colour is copied first, so alpha is kept. A c that matches no case leaves the star's
	/// current rgb and copies it onto the quads. All five objects are looked up by name on every
	/// call.
	/// </summary>
	void Make_color(int c) {
        GameObject etoile;
        GameObject quard1;
        GameObject quard2;
        GameObject quard3;
        GameObject quard4;
        tk2dSprite sprt_etoile;
        tk2dSprite sprt_quard1;
        tk2dSprite sprt_quard2;
        tk2dSprite sprt_quard3;
        tk2dSprite sprt_quard4;
        Color couleur;
        // Each of the five names has to match an active object carrying a tk2dSprite. Otherwise
        // the GetComponent calls or the colour access below throw.
        etoile = GameObject.Find("star");
        quard1 = GameObject.Find("quard1");
        quard2 = GameObject.Find("quard2");
        quard3 = GameObject.Find("quard3");
        quard4 = GameObject.Find("quard4");
        sprt_etoile = etoile.GetComponent<tk2dSprite>();
        sprt_quard1 = quard1.GetComponent<tk2dSprite>();
        sprt_quard2 = quard2.GetComponent<tk2dSprite>();
        sprt_quard3 = quard3.GetComponent<tk2dSprite>();
        sprt_quard4 = quard4.GetComponent<tk2dSprite>();
        // Color is a struct, so couleur is a copy. Starting from the star keeps its alpha, and the
        // edits take effect only once the copy is assigned back below.
        couleur = sprt_etoile.color;
        // A c outside VERT, BLEU, JAUNE and ROUGE matches no case and keeps the star's rgb
        // unchanged.
        switch (c) {
            case LittleMarket_Constants2.VERT://vert
                couleur.r = 0.0f;
                couleur.g = 1.0f;
                couleur.b = 0.0f;
                break;
            case LittleMarket_Constants2.BLEU:
                couleur.r = 0.0f;
                couleur.g = 0.0f;
                couleur.b = 1.0f;
                break;
            case LittleMarket_Constants2.JAUNE:
                // Full red plus full green, blue off.
                couleur.r = 1.0f;
                couleur.g = 1.0f;
                couleur.b = 0.0f;
                break;
            case LittleMarket_Constants2.ROUGE:
                couleur.r = 1.0f;
                couleur.g = 0.0f;
                couleur.b = 0.0f;
                break;
            
        }
        // The copy was taken before any write, so all five sprites get the same colour even though
        // the star is written first.
        sprt_etoile.color = couleur;
		sprt_quard1.color = couleur;
		sprt_quard2.color = couleur;
		sprt_quard3.color = couleur;
        sprt_quard4.color = couleur;
	}
	/// <summary>
	/// Handles a left click. It tests the click ray only against this object's own collider, so
	/// other colliders in front neither block nor catch it. Nothing happens unless a reveal is
	/// shown, which is gagne 2. After a vendor reveal it asks Update for another reveal. Otherwise
	/// it closes the frame, advances the level index for mode 1 or 2, and saves.
	/// </summary>
	void at_game(){
		// Collider.Raycast returns true only when the ray hits this collider within the given
		// distance. 100000000 units puts practically no limit on the range.
		if (GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000f)) {
			
			// Clicks while gagne is 0 or 1 do nothing, so a click cannot skip ahead before Update
			// has run Make_bonus.
			if(LittleMarket_globales2.gagne==2){

				// un_autre was set by the last Make_bonus: 1 after a vendor, 0 after goods. After
				// -1 or an unmatched code it keeps its earlier value.
				if(LittleMarket_globales2.un_autre==1){
					// Back to 1 so the next frame's Update reveals another entry. The frame stays
					// visible and gagne goes to 2 again right after.
					LittleMarket_globales2.gagne=1;
                }
				else {
					// fermeture du cadre
					LittleMarket_globales2.gagne = 0;
					// Same close steps as the oui_non branch in Update: refresh via "retour", hide
					// "cercle", play the click sound.
					objc = GameObject.Find("retour");
					objc.SendMessage("Update_Game");
					objc = GameObject.Find("cercle");
					LittleMarket_Helper.SetVisible(objc,false);
					LittleMarket_tools2.Play_sfx("clic_sfx");
					// Only modes 1 and 2 advance a list index, and any other value still closes
					// and saves. Mode 0 never reaches here, because Update handles clicks only in
					// other modes. The save runs after the index moves, so the advance is part of
					// what is saved.
					switch(LittleMarket_globales2.Mode_Game) {
						case 1:
						// For example, index_liste 4 becomes 5 when a mode 1 reveal is closed.
						LittleMarket_globales2.index_liste++;
						break;
						case 2:
						// Mode 2 keeps its own counter, so progress in one mode does not move the
						// other.
						LittleMarket_globales2.index_liste_hard++;
						break;
					}
					// save_score
					LittleMarket_savefile.Save();
				}
			}
		}
	}

}
