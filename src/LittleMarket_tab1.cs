/*
 * Opens the tab named "tab1" at Start and again on each left click released over this object's
 * collider. Each time it slides the tab stored in LittleMarket_globales2.TAB back out and this tab
 * in, moves the merchant and the scale handle, and animates 15 crates plus nb_Items_tab1 items
 * onto a grid of three rows and five columns. State is shared through static fields of
 * LittleMarket_globales2. Flags is set to 1 while the sequence runs and is cleared by the crate or
 * item coroutine whose index is nb_Items_tab1 - 1. Mode_Game chooses between a plain stall and one
 * that also hides the validation panels.
 */
using UnityEngine;
using System.Collections;
using MyProject.Common2;

public class LittleMarket_tab1: MonoBehaviour
{
	public Camera 	m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	/// <summary>
	/// Holds x,y pairs for 15 slots in three rows, each row using x values 0, -0.449, 0.898, 0.449
	/// and -0.898. Slot k reads entries 2k and 2k+1, so slot 7 is (0.898, -0.44).
	/// </summary>
	static float[]	targetpositions	= 
	{  
		// ranger
		0.0f,0.027999997f,
		-0.449f,0.027999997f,
		0.898f,0.027999997f,
		0.449f,0.027999997f,
		-0.898f,0.027999997f,
		// rangees
		0.0f,-0.44f,
		-0.449f,-0.44f,
		0.898f,-0.44f,
		0.449f,-0.44f,
		-0.898f,-0.44f,
		// rangees
		0.0f,-0.908f,
		-0.449f,-0.908f,
		0.898f,-0.908f,
		0.449f,-0.908f,
		-0.898f,-0.908f
	};

	/// <summary>
	/// Both name arrays are indexed in step, so entry i names the same item in each. The crate
	/// sprite carries a " 1" suffix, while the picked and ombre sprites use the bare name.
	/// </summary>
	static string[] buffer_names={"m_pomme 1","m_poireau 1","m_banane 1","m_poire 1","m_carotte 1","m_oignon 1","m_orange 1","m_patate 1","m_cerise 1","m_pasteque 1","m_fraise 1","m_tomate 1","m_haricot_vert 1","m_ananas 1","m_poivron 1"};
	static string[] buffer_names_pick={"m_pomme","m_poireau","m_banane","m_poire","m_carotte","m_oignon","m_orange","m_patate","m_cerise","m_pasteque","m_fraise","m_tomate","m_haricot_vert","m_ananas","m_poivron" };

	// Use this for initialization
	void Start()
	{
		// The camera goes into the shared globals because Update ray-casts through
		// LittleMarket_globales2.m_ViewCamera.
		LittleMarket_globales2.m_ViewCamera=GameObject.Find("Camera").GetComponent<Camera>();

		Init_Depart();

		// Rempli_liste runs after Init_Depart, so the stall is already laid out when the list is
		// filled.
		if(LittleMarket_globales2.Mode_Game>=1)
		{
			// changer la liste

			LittleMarket_tools2.Rempli_liste();
		}
	}


	// Update is called per frame
	void Update () 
	{
		// Clicks are ignored while any shared flag is 1: fl_payer, Flags, liste, fl_pickup, popup
		// or assez. They are also ignored while valide_marchands[0] is 0.
		if(LittleMarket_globales2.fl_payer==1)
		{
			return;
		}


		if(LittleMarket_globales2.Flags==1)
		{
			return;
		}

		if(LittleMarket_globales2.liste==1)
		{
			return;
		}

		if(LittleMarket_globales2.fl_pickup==1)
		{
			return;
		}

		if(LittleMarket_globales2.valide_marchands[0]==0)
		{
			return;
		}

		if(LittleMarket_globales2.popup==1)
		{
			return;
		}

		if(LittleMarket_globales2.assez==1)
		{
			return;
		}
		float coef=Time.deltaTime*60.0f;

		// Acting on button release fires the sequence once per click rather than on every held
		// frame.
		if(Input.GetMouseButtonUp(0))
		{
			ray = LittleMarket_globales2.m_ViewCamera.ScreenPointToRay(Input.mousePosition);

			if(GetComponent<Collider>().Raycast(ray, out hitInfo,100000000.0F))
			{
				LittleMarket_tools2.Play_sfx("sfx_welcom");

				// Flags stays 1 until the last crate or item coroutine finishes, which blocks new
				// clicks during the animation.
				LittleMarket_globales2.Flags=1;

				// Slides the previously open tab back out before this one moves in; an open tab stays.
				if(LittleMarket_globales2.TAB!=null && LittleMarket_globales2.TAB!=gameObject)
				{
					StartCoroutine("MoveTab2");
				}

				// Order matters. StartCoroutine runs each coroutine up to its first yield right
				// away, so MoveTab2 has already read the old TAB before MoveTab overwrites it with
				// tab1. Swapping the two calls would slide tab1 back out.
				if(LittleMarket_globales2.TAB!=gameObject) StartCoroutine("MoveTab");
				

				if(LittleMarket_globales2.MARCHAND!=null)
				{
					// coef comes from the frame of the click, so the value passed here is 16.0 at
					// 60 fps and 32.0 at 30 fps.
					StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_old_marchands("marchand1",-1.6f,0f,16.0f*coef));
				}

				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_marchands("marchand1",1.5f,0f,16.0f*coef));

				// Placing the handle before its relative move starts every click's move from the
				// same coordinates.
				LittleMarket_tools2.Place_objet("tirette_balance",-0.928f,-0.141f);
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance",1.65f,0f,16.0f*coef));


				if(LittleMarket_globales2.Mode_Game==0)
				{
					Init_Etal();
				}
				else
				{
					Init_Etal_liste();
				}

				LittleMarket_globales2.state_game=1;
				LittleMarket_globales2.sbalance="balance1";

				LittleMarket_tools2.Clear_marchandises();
				LittleMarket_tools2.Clear_poids();
			}
		}
	}

	/// <summary>
	/// Resets all 15 crates and items to the origin and assigns each slot's item, picked-item,
	/// pickitems_sansombre and ombre sprites from the collection of the "pomme" sprite. It then
	/// starts all crate animations and one item animation per entry of buffer_items_tab1.
	/// </summary>
	void Init_Etal()
	{
		// mettre le casier dans la bonne couleur

		long i;
		Vector3 vec;
		tk2dSprite sprt;
		tk2dSpriteCollectionData spritecol;

		GameObject obj=GameObject.Find("pomme");
		sprt=obj.GetComponent<tk2dSprite>();
		spritecol=sprt.Collection;

		vec.x=0;
		vec.y=0;

		for(i=0;i<15;i++)
		{
						vec.z=0;
						LittleMarket_globales2.boxes[i].transform.localPosition=vec;
					
						vec.z=0.5f;
						LittleMarket_globales2.items[i].transform.localPosition=vec;

						sprt=LittleMarket_globales2.items[i].GetComponent<tk2dSprite>();
						sprt.SetSprite(spritecol,buffer_names[i]);

						sprt=LittleMarket_globales2.pickitems[i].GetComponent<tk2dSprite>();
						sprt.SetSprite(spritecol,buffer_names_pick[i]);

						sprt=LittleMarket_globales2.pickitems_sansombre[i].GetComponent<tk2dSprite>();
						sprt.SetSprite(spritecol,buffer_names_pick[i]);

						// pickitems[i] is switched on only while the ombre sprite is set, and it
						// ends inactive.
						LittleMarket_globales2.pickitems[i].SetActive(true);

						obj=GameObject.Find("ombre"+i);
						sprt=obj.GetComponent<tk2dSprite>();
						sprt.SetSprite(spritecol,buffer_names_pick[i]);

						LittleMarket_globales2.pickitems[i].SetActive(false);

						sprt=LittleMarket_globales2.boxes[i].GetComponent<tk2dSprite>();
						sprt.SetSprite("casier");

		}


		// Each crate gets its own coroutine, so all 15 ease in parallel over 0.5 s.
		for(i=0;i<15;i++)
		{
				StartCoroutine(MoveCasier(i));
		}

// nb_Items_tab1
		LittleMarket_tools2.Random_range(LittleMarket_globales2.nb_Items_tab1);
		// The item at position pos is sent to slot buffer_random[pos], read by MoveBox after the
		// Random_range call above.
		for(i=0;i<LittleMarket_globales2.nb_Items_tab1;i++)
		{
		    StartCoroutine(MoveBox(LittleMarket_globales2.buffer_items_tab1[i],i));
		}
	}

	/// <summary>
	/// Records tab1 as TAB before its first yield, then slides it left in 0.08 steps every 0.01 s.
	/// If each step moves local x by 0.08, eight steps overshoot to start - 0.64, and the final
	/// assignment snaps x to start - 0.58.
	/// </summary>
	IEnumerator MoveTab()
	{
		GameObject obj=GameObject.Find("tab1");
		float targetx=obj.transform.localPosition.x-0.58f;

		LittleMarket_globales2.TAB=obj;

		Vector3 vec=obj.transform.localPosition;

		while(obj.transform.localPosition.x>targetx)
		{
			obj.transform.Translate(-0.08f,0,0);
			yield return new WaitForSeconds(0.01f);
		}
		// vec was read before the loop, so y and z are also restored to their starting values.
		vec.x=targetx;
		obj.transform.localPosition=vec;
	}


	/// <summary>
	/// Mirrors MoveTab to the right for the tab in TAB. Callers start it only when TAB is non-null,
	/// because it dereferences TAB immediately.
	/// </summary>
	IEnumerator MoveTab2()
	{
		GameObject obj=LittleMarket_globales2.TAB;
		float targetx=obj.transform.localPosition.x+0.58f;
		
		Vector3 vec=obj.transform.localPosition;

		// The end position is fixed before the loop, so the final assignment lands on start x +
		// 0.58 with the starting y and z.
		vec.x=targetx;

		while(obj.transform.localPosition.x<targetx)
		{
			obj.transform.Translate(0.08f,0,0);
			yield return new WaitForSeconds(0.01f);
		}
		obj.transform.localPosition=vec;
	}

	/// <summary>
	/// Runs the same opening sequence as a click, but without the sound or input checks. It also
	/// places "payer" and starts MoveTab2 whenever TAB is non-null, even when TAB is tab1.
	/// </summary>
	void Init_Depart()
	{
		float coef=Time.deltaTime*60.0f;

		LittleMarket_globales2.Flags=1;
		
		if(LittleMarket_globales2.TAB!=null)
		{
			StartCoroutine("MoveTab2");
		}
		
		StartCoroutine("MoveTab");
		
		if(LittleMarket_globales2.MARCHAND!=null)
		{
			StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_old_marchands("marchand1",-1.6f,0f,16.0f*coef));
		}
		
		StartCoroutine(LittleMarket_tools2.MoveSprite_relatif_marchands("marchand1",1.5f,0f,16.0f*coef));
		
		LittleMarket_tools2.Place_objet("tirette_balance",-0.928f,-0.141f);
		StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance",1.65f,0f,16.0f*coef));
		
		if(LittleMarket_globales2.Mode_Game==0)
		{
			Init_Etal();
		}
		else
		{
			Init_Etal_liste();
		}

		LittleMarket_tools2.Clear_marchandises();
		LittleMarket_tools2.Clear_poids();

		LittleMarket_tools2.Place_objet("payer",-1.035f,-0.073f);


		LittleMarket_globales2.state_game=1;
		LittleMarket_globales2.sbalance="balance1";
	}


	/// <summary>
	/// Works like Init_Etal, but first hides paneauvalide1 to paneauvalide15. MoveBox shows a panel
	/// again only for positions listed in stocke_coche_tab1.
	/// </summary>
	void Init_Etal_liste()
	{
		// mettre le casier dans la bonne couleur
		
		long i;
		Vector3 vec;
		tk2dSprite sprt;
		tk2dSpriteCollectionData spritecol;
		
		GameObject obj=GameObject.Find("pomme");
		sprt=obj.GetComponent<tk2dSprite>();
		spritecol=sprt.Collection;
		
		vec.x=0;
		vec.y=0;
		
		for(i=0;i<15;i++)
		{
			vec.z=0;
			LittleMarket_globales2.boxes[i].transform.localPosition=vec;
			
			vec.z=0.5f;
			LittleMarket_globales2.items[i].transform.localPosition=vec;
			
			sprt=LittleMarket_globales2.items[i].GetComponent<tk2dSprite>();
			sprt.SetSprite(spritecol,buffer_names[i]);
			
			sprt=LittleMarket_globales2.pickitems[i].GetComponent<tk2dSprite>();
			sprt.SetSprite(spritecol,buffer_names_pick[i]);
			
			sprt=LittleMarket_globales2.pickitems_sansombre[i].GetComponent<tk2dSprite>();
			sprt.SetSprite(spritecol,buffer_names_pick[i]);
			
			LittleMarket_globales2.pickitems[i].SetActive(true);
			
			obj=GameObject.Find("ombre"+i);
			sprt=obj.GetComponent<tk2dSprite>();
			sprt.SetSprite(spritecol,buffer_names_pick[i]);
			
			LittleMarket_globales2.pickitems[i].SetActive(false);
			
			sprt=LittleMarket_globales2.boxes[i].GetComponent<tk2dSprite>();
			sprt.SetSprite("casier");
		}

		// Panel names are 1-based, so slot index i uses paneauvalide(i+1).
		for(i=1;i<16;i++)
		{
			obj=GameObject.Find("paneauvalide"+i);
			LittleMarket_Helper.SetVisible(obj, false);
		}

		
		for(i=0;i<15;i++)
		{
			StartCoroutine(MoveCasier(i));
		}
		
		// nb_Items_tab1
		LittleMarket_tools2.Random_range(LittleMarket_globales2.nb_Items_tab1);
		for(i=0;i<LittleMarket_globales2.nb_Items_tab1;i++)
		{
			StartCoroutine(MoveBox(LittleMarket_globales2.buffer_items_tab1[i],i));
		}
	}


	/// <summary>
	/// Eases crate index and its panel from the origin to its slot over 0.5 s with
	/// SineEaseOut(elapsed, 0, target, 0.5), one step every 0.03 s. y sits 0.18 above the table
	/// entry, so slot 0 ends at (0, 0.208).
	/// </summary>
	IEnumerator MoveCasier(long index)
	{
		long i=index+1;
		GameObject obj= GameObject.Find ("paneauvalide"+i);
		float starttime;
		float targetx,targety;
		float time;
		Vector3 vec;

		starttime=Time.time;

		targetx=targetpositions[index*2];
		targety=targetpositions[index*2+1]+0.18f;

		
		time=Time.time;
		while(time-starttime<0.5f)
		{
			vec.x=LittleMarket_Tween.SineEaseOut(time-starttime,0.0f,targetx,0.5f);
			vec.y=LittleMarket_Tween.SineEaseOut(time-starttime,0.0f,targety,0.5f);
			vec.z=0;
			
			LittleMarket_globales2.boxes[index].transform.localPosition=vec;

			// The panel follows the crate's x and y but at z -9.95.
			vec.z=-9.95f;
			obj.transform.localPosition=vec;

			yield return new WaitForSeconds (0.03f);
			time=Time.time;
		}
		// The eased steps stop short of the slot, so the crate and its panel are set on it.
		LittleMarket_globales2.boxes[index].transform.localPosition=new Vector3(targetx,targety,0.0f);
		obj.transform.localPosition=new Vector3(targetx,targety,-9.95f);

		// With 6 items, crate 5 clears Flags. All the coroutines start together and run for 0.5 s.
		if(index==LittleMarket_globales2.nb_Items_tab1-1)
		{
			LittleMarket_globales2.Flags=0;
		}
	}


	/// <summary>
	/// Moves items[index] to slot buffer_random[pos] at z -0.5, where index is an item id from
	/// buffer_items_tab1 and pos is its place in that list.
	/// </summary>
	IEnumerator MoveBox(long index,long pos)
	{
		// i is the 1-based slot number. When buffer_random[pos] is 3, it writes 4 into
		// coche_tab1[pos] and targets paneauvalide4.
		long i=LittleMarket_globales2.buffer_random[pos]+1;

		float starttime;
		float targetx,targety;
		float time;
		Vector3 vec;

		starttime=Time.time;
		
		targetx=targetpositions[LittleMarket_globales2.buffer_random[pos]*2];
		targety=targetpositions[LittleMarket_globales2.buffer_random[pos]*2+1]+0.18f;

		
		time=Time.time;
		while(time-starttime<0.5f)
		{
			vec.x=LittleMarket_Tween.SineEaseOut(time-starttime,0.0f,targetx,0.5f);
			vec.y=LittleMarket_Tween.SineEaseOut(time-starttime,0.0f,targety,0.5f);
			vec.z=-0.5f;
			
			LittleMarket_globales2.items[index].transform.localPosition=vec;

			LittleMarket_globales2.coche_tab1[pos]=i;

			// The panel is shown when pos appears among the first nb_Items_tab1 entries of
			// stocke_coche_tab1, and the check repeats on every step.
			for(long j=0;j< LittleMarket_globales2.nb_Items_tab1;j++)
			{
				if(LittleMarket_globales2.stocke_coche_tab1[j]==pos)
				{
					GameObject obj=GameObject.Find("paneauvalide"+i);
					LittleMarket_Helper.SetVisible(obj, true);
				}
			}


			yield return new WaitForSeconds (0.03f);
			time=Time.time;
		}
		// The eased steps stop short of the slot, so the item is set on it.
		LittleMarket_globales2.items[index].transform.localPosition=new Vector3(targetx,targety,-0.5f);

		// Like MoveCasier, the last position clears Flags, so clicks resume once both sets of
		// coroutines have run 0.5 s.
		if(pos== LittleMarket_globales2.nb_Items_tab1-1)
		{
			LittleMarket_globales2.Flags=0;
		}

	}

	/// <summary>
	/// Sets the text of textbulle, then fades the bulle sprite and its black text together up to
	/// alpha 1, waits time seconds if it is non-zero, and chains into Bulle_off.
	/// </summary>
	IEnumerator Bulle_on(string texte,int time=0)
	{
		GameObject obj=GameObject.Find("bulle");
		tk2dSprite sprt=obj.GetComponent<tk2dSprite>();
		Color color=sprt.color;
		
		GameObject objt=GameObject.Find("textbulle");
		tk2dTextMesh textmesh=objt.GetComponent<tk2dTextMesh>();
		Color colort= color;
		colort.r = 0.0f;
		colort.g = 0.0f;
		colort.b = 0.0f;
		
		float target=1f;
		
		objt.GetComponent<tk2dTextMesh> ().text = texte;
		objt.GetComponent<tk2dTextMesh> ().Commit ();
		
		// The != test ends because every step clamps alpha to the target. From 0, thirteen steps
		// of 0.08 reach 1.04, which is clamped to 1.
		while(color.a!=target)
		{
			if(color.a>target)
			{
				color.a-=0.08f;
				if(color.a< target){color.a=target;}
			}
			else
			{
				color.a+=0.08f;
				if(color.a> target){color.a=target;}
			}
				
			sprt.color=color;
				
			colort.a=color.a;
			textmesh.color=colort;
			textmesh.Commit ();
				
			yield return new WaitForSeconds(0.03f);
		}
		
		if(time!=0)
		{
			yield return new WaitForSeconds(time);
		}
		
		StartCoroutine(Bulle_off());	
	}
	
	/// <summary>
	/// Fades the bubble and its text to alpha 0 in steps of 0.04 every 0.03 s, about 25 steps from
	/// full alpha, then sets test_monnaie to 0.
	/// </summary>
	IEnumerator Bulle_off()
	{
		GameObject obj=GameObject.Find("bulle");
		tk2dSprite sprt=obj.GetComponent<tk2dSprite>();
		Color color=sprt.color;
		
		
		GameObject objt=GameObject.Find("textbulle");
		tk2dTextMesh textmesh=objt.GetComponent<tk2dTextMesh>();
		Color colort= color;
		colort.r = 0.0f;
		colort.g = 0.0f;
		colort.b = 0.0f;
		
		float target=0f;
		
		while(color.a!=target)
		{
			if(color.a>target)
			{
				color.a-=0.04f;
				if(color.a< target){color.a=target;}
			}
			else
			{
				color.a+=0.04f;
				if(color.a> target){color.a=target;}
			}
			
			sprt.color=color;
			
			colort.a=color.a;
			textmesh.color=colort;
			textmesh.Commit ();
			
			yield return new WaitForSeconds(0.03f);
		}

		LittleMarket_globales2.test_monnaie=0;
	}
}
