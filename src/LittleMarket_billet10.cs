/*
 * Lets the player drag a 10-unit note, billet10p, onto the open hand, mainouverte, to pay. It can
 * also take back the top note already in the hand, held in the shared p1000 array. Each drop on
 * the hand adds 10 to totaldollars, takes 10 from prix_marchandises and shows one more note in the
 * hand. Each take-back does the reverse. verif_depasse compares the new total with prix_a_payer:
 * overpaying refuses the note, and an exact amount ends the sale. Speech-bubble fades set
 * test_monnaie, which blocks new pickups until Bulle_off clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LittleMarket_billet10 : MonoBehaviour {
	
	public Camera m_ViewCamera ;
	public RaycastHit hitInfo ;
	public Ray ray ;
	
	/// <summary>
	/// The draggable note that follows the mouse, found by name once in Start.
	/// </summary>
	private GameObject objpiece;
	/// <summary>
	/// -1 while nothing is dragged, 1 while a note is held. Update and Verif_pieces_main share it.
	/// </summary>
	private long mypickup;
	
	void Start () 
	{
		m_ViewCamera = GameObject.Find ("Camera").GetComponent<Camera>();   //récupération du componant "camera" de l'objet "Camera"
		objpiece = GameObject.Find ( "billet10p" ) ;
		mypickup = -1 ;
	}
	
	void Update () 
	{
		// While a popup is open, no dragging or dropping is handled at all.
		if ( MyProject.Common2.LittleMarket_globales2.popup == 1 )
		{
			return ;
		}
		
		// Runs before the drag code below. When indexp10 is not negative, it handles the mouse
		// release first and resets mypickup, so the release block below sees no drag and does not
		// count the note twice.
		Verif_pieces_main();
		
		if ( mypickup == -1 )
		{
			if ( Input.GetMouseButtonDown (0) )
			{
				// A bubble is still showing, so no new note may be picked up until Bulle_off
				// resets this flag.
				if ( MyProject.Common2.LittleMarket_globales2.test_monnaie == 1 )
				{
					return ;
				}

				ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition ) ;     
				if ( GetComponent<Collider>().Raycast (ray, out hitInfo, 100000000) ) 
				{
					mypickup = 1 ;
					SetPosition ( Input.mousePosition.x , Input.mousePosition.y ) ;
				}
			}
		}
		else
		{
			if ( Input.GetMouseButtonUp (0) ) 
			{
				ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition ) ;   
				if ( mypickup != -1 ) 
				{
					mypickup = -1 ;
					if ( LittleMarket_tools2.Test_Collision ( "mainouverte" ) == 1 )
					{
						
						// On overpayment the note is refused. verif_depasse has already started
						// moving it back, so the money totals stay unchanged.
						if ( verif_depasse (10) )
						{
							LittleMarket_tools2.Play_sfx ( "sfx_right_change" ) ;
							return ;
						}
						
						LittleMarket_tools2.Play_sfx ( "sfx_payment_bill" ) ;
						
						// indexp10 is the index of the top note shown in the hand, with -1 for
						// none. Only slots 0 to 4 of p1000 exist, so a sixth note raises only the
						// counter.
						long indexp = MyProject.Common2.LittleMarket_globales2.indexp10 ;
						if ( indexp < 4 && MyProject.Common2.LittleMarket_globales2.gagne == 0 )
						{
							// For example, indexp10 = 1 becomes 2. Slot 2 is then placed at
							// target10[4], target10[5] and parented to bras so it moves with the
							// arm.
							indexp++ ;
							MyProject.Common2.LittleMarket_globales2.indexp10++ ;
							Vector3 poss = MyProject.Common2.LittleMarket_globales2.p1000[MyProject.Common2.LittleMarket_globales2.indexp10].transform.localPosition ;
							poss.x = LittleMarket_tools2.target10[(int)indexp*2+0] ;
							poss.y = LittleMarket_tools2.target10[(int)indexp*2+1] ;
							
							MyProject.Common2.LittleMarket_globales2.p1000[MyProject.Common2.LittleMarket_globales2.indexp10].transform.localPosition = poss ;
							
							MyProject.Common2.LittleMarket_globales2.p1000[MyProject.Common2.LittleMarket_globales2.indexp10].transform.parent = GameObject.Find("bras").transform ;
							
						}
						else
						{
							MyProject.Common2.LittleMarket_globales2.indexp10++ ;
						}
						
						MyProject.Common2.LittleMarket_globales2.fl_test = 0 ;
						// Moves 10 from prix_marchandises to totaldollars and refreshes both
						// labels in the currency of the current language.
						MyProject.Common2.LittleMarket_globales2.totaldollars += 10 ;
						LittleMarket_tools2.Change_Texte ( "totaldollars" , MyProject.Common2.LittleMarket_globales2.totaldollars , LittleMarket_tools2.monaie[MyProject.Common2.LittleMarket_globales2.language] ) ;
						MyProject.Common2.LittleMarket_globales2.prix_marchandises -= 10 ;
						LittleMarket_tools2.Change_Texte ( "prixmarchandises" , MyProject.Common2.LittleMarket_globales2.prix_marchandises , LittleMarket_tools2.monaie[MyProject.Common2.LittleMarket_globales2.language] ) ;						
						// Sends the dragged note back to its resting place, ready for the next
						// drag.
						LittleMarket_tools2.Place_objet ( "billet10p" ,  4 , 4  );
					}
					else
					{
						
						// Dropped outside the hand: the note goes back and no money moves.
						LittleMarket_tools2.Place_objet ( "billet10p" , 4 , 4 ) ;
						MyProject.Common2.LittleMarket_globales2.fl_test = 0 ;
					}
				}
			}
			else
			{
				SetPosition ( Input.mousePosition.x , Input.mousePosition.y ) ;
			}
		}
	}
	
	/// <summary>
	/// Maps a screen pixel to local coordinates centred on the screen, with y in -1..1 and x in
	/// -aspect..aspect. For example, on 1920×1080 the point (1920, 540) becomes x = 1.777 × 2 × 960
	/// / 1920 ≈ 1.78 and y = 0. z is fixed at -16.1.
	/// </summary>
	void SetPosition( float x, float y)
	{
		Vector3 origin;
		
		float width = Screen.width ;
		float height = Screen.height ;
		float aspect = width / height ;
		
		x = x - width/2.0f ;
		y = y - height/2.0f ;
		
		origin.x = ( ( aspect * 2.0f * x) / width ) ;
		origin.y = ( ( 2.0f * y ) / height ) ;
		origin.z = -16.1f;
		
		objpiece.transform.localPosition = origin;
	}

	/// <summary>
	/// Picks up the top note shown in the hand: it reverses the accounting of one payment and turns
	/// the drag into a normal billet10p drag. The release half repeats the drop logic of Update.
	/// </summary>
	private void Verif_pieces_main()
	{
		float delta = Time.deltaTime * 60f ;
		
		if ( MyProject.Common2.LittleMarket_globales2.indexp10 < 0 )
		{
			return ;
		}

		GameObject billetmain ;
		// Above 4 the hand still shows slot 4, so that slot stands for every extra note.
		if ( MyProject.Common2.LittleMarket_globales2.indexp10 < 5 )
		{
			billetmain = MyProject.Common2.LittleMarket_globales2.p1000[MyProject.Common2.LittleMarket_globales2.indexp10] ;
		}
		else
		{
			billetmain = MyProject.Common2.LittleMarket_globales2.p1000[4] ;
		}
		
		if ( mypickup == -1 )
		{
			if ( Input.GetMouseButtonDown (0) )
			{
				if ( MyProject.Common2.LittleMarket_globales2.test_monnaie == 1 )
				{
					return ;
				}
				ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition ) ;     
				// fl_test stays 1 from this pickup until the note is dropped, blocking a second
				// take-back in between.
				if ( billetmain.GetComponent<Collider>().Raycast (ray, out hitInfo, 100000000) 
					&& MyProject.Common2.LittleMarket_globales2.fl_test == 0 
					) 
				{
					MyProject.Common2.LittleMarket_globales2.fl_test = 1 ;
					
					// Detaching lets the animation below move the slot in world space, independent
					// of the arm.
					if ( MyProject.Common2.LittleMarket_globales2.indexp10 < 5 ) billetmain.transform.parent = null ;
					
					MyProject.Common2.LittleMarket_globales2.totaldollars -= 10 ;
					LittleMarket_tools2.Change_Texte ( "totaldollars" , MyProject.Common2.LittleMarket_globales2.totaldollars , LittleMarket_tools2.monaie[MyProject.Common2.LittleMarket_globales2.language] ) ;
					MyProject.Common2.LittleMarket_globales2.prix_marchandises += 10 ;
					LittleMarket_tools2.Change_Texte ( "prixmarchandises" , MyProject.Common2.LittleMarket_globales2.prix_marchandises , LittleMarket_tools2.monaie[MyProject.Common2.LittleMarket_globales2.language] ) ;
					
					
					mypickup = 1 ;
					SetPosition ( Input.mousePosition.x , Input.mousePosition.y ) ;
					// For example, indexp10 = 6 becomes 5 and slot 4 stays in place. With indexp10
					// = 2, slot 2 slides away to (-4, -4) and the counter drops to 1.
					if ( MyProject.Common2.LittleMarket_globales2.indexp10 > 4 )
					{
						MyProject.Common2.LittleMarket_globales2.indexp10-- ;
					}
					else
					{
						StartCoroutine(LittleMarket_tools2.MoveSpriteXY_obj( MyProject.Common2.LittleMarket_globales2.p1000[MyProject.Common2.LittleMarket_globales2.indexp10] ,-4 , -4 ,96.0f*delta , false ) );
						MyProject.Common2.LittleMarket_globales2.indexp10-- ;
					}
				}
			}
		}
		else
		{
			if ( Input.GetMouseButtonUp (0) ) 
			{
				ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition ) ;   
				if ( mypickup != -1 ) 
				{
					mypickup = -1 ;
					if ( LittleMarket_tools2.Test_Collision ( "mainouverte" ) == 1 )
					{

						if ( verif_depasse (10.0f) )
						{
							LittleMarket_tools2.Play_sfx ( "sfx_right_change" ) ;
							return ;
						}

						LittleMarket_tools2.Play_sfx ( "sfx_payment_bill" ) ;
						
						long indexp = MyProject.Common2.LittleMarket_globales2.indexp10 ;
						if ( indexp < 4 && MyProject.Common2.LittleMarket_globales2.gagne == 0 )
						{
							indexp++ ;
							MyProject.Common2.LittleMarket_globales2.indexp10++ ;
							Vector3 poss = MyProject.Common2.LittleMarket_globales2.p1000[MyProject.Common2.LittleMarket_globales2.indexp10].transform.localPosition ;
							poss.x = LittleMarket_tools2.target10[(int)indexp*2+0] ;
							poss.y = LittleMarket_tools2.target10[(int)indexp*2+1] ;
							
							MyProject.Common2.LittleMarket_globales2.p1000[MyProject.Common2.LittleMarket_globales2.indexp10].transform.localPosition = poss ;
							
							MyProject.Common2.LittleMarket_globales2.p1000[MyProject.Common2.LittleMarket_globales2.indexp10].transform.parent = GameObject.Find("bras").transform ;
							
						}
						else
						{
							MyProject.Common2.LittleMarket_globales2.indexp10++ ;
						}

						MyProject.Common2.LittleMarket_globales2.fl_test = 0 ;
						MyProject.Common2.LittleMarket_globales2.totaldollars += 10 ;
						LittleMarket_tools2.Change_Texte ( "totaldollars" , MyProject.Common2.LittleMarket_globales2.totaldollars , LittleMarket_tools2.monaie[MyProject.Common2.LittleMarket_globales2.language] ) ;
						MyProject.Common2.LittleMarket_globales2.prix_marchandises -= 10 ;
						LittleMarket_tools2.Change_Texte ( "prixmarchandises" , MyProject.Common2.LittleMarket_globales2.prix_marchandises , LittleMarket_tools2.monaie[MyProject.Common2.LittleMarket_globales2.language] ) ;
						
						LittleMarket_tools2.Place_objet ( "billet10p" , 4 , 4 ) ;
					}
					else
					{
						
						LittleMarket_tools2.Place_objet ( "billet10p" , 4 , 4 ) ;
						MyProject.Common2.LittleMarket_globales2.fl_test = 0 ;
					}
				}
			}
			else
			{
				SetPosition ( Input.mousePosition.x , Input.mousePosition.y ) ;
			}
		}
	}

	/// <summary>
	/// Returns true only on overpayment. An exact total ends the sale and returns false, so the
	/// caller still counts the note.
	/// </summary>
	public bool verif_depasse(float somme)
	{
		float delta = Time.deltaTime * 60f ;

		string rappel = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_reminder") ;
		string aurevoir = LittleMarket_languagetreatment.GetTextWithKey("SELLER_payment_bye") ;

		// Both sides are rounded to cents before comparing, so float noise such as 12.2999…
		// against 12.30 does not break the equality test.
		float apayer = Mathf.Round ( MyProject.Common2.LittleMarket_globales2.prix_a_payer * 100.0f ) / 100.0f ;

		// The total as it would be after this note.
		float avantvalue = Mathf.Round ( ( MyProject.Common2.LittleMarket_globales2.totaldollars + somme )*100.0f ) / 100.0f ;

		if ( avantvalue > apayer )
		{
			// Blocks further pickups until the reminder bubble has faded out.
			MyProject.Common2.LittleMarket_globales2.test_monnaie = 1 ;
			StartCoroutine(Bulle_on( rappel , 2) );
			StartCoroutine(LittleMarket_tools2.MoveSpriteXY( "billet10p" ,  4.049f , -0.071f ,12*delta ,true ) );
			return true ;
		}
		else if ( avantvalue == apayer )
		{
			// Once gagne is 1, further drops no longer place notes in the hand: they only raise
			// the counter.
			MyProject.Common2.LittleMarket_globales2.gagne = 1 ;
			MyProject.Common2.LittleMarket_globales2.test_monnaie = 1 ;
			StartCoroutine(Bulle_on( aurevoir ,2) );
			StartCoroutine(LittleMarket_tools2.MoveSpriteXY( "billet10p" , 4.049f , -0.071f , 96*delta , false) );
			Rammasse_argent() ;
			LittleMarket_tools2.Play_sfx ( "sfx_new" ) ;
			return false ;
		}
		else
		{
			return false ;
		}
	}
	
	/// <summary>
	/// Fades the bubble in by 0.08 alpha every 0.03 s, with the text in black at the same alpha.
	/// From 0 this takes 13 steps, about 0.39 s. It then waits time seconds and starts the
	/// fade-out.
	/// </summary>
	IEnumerator Bulle_on( string texte , int time =0  )
	{

		GameObject obj ;
		tk2dSprite sprt ;
		var color = new Color();

		GameObject objt ;
		tk2dTextMesh textmesh ;
		Color colort = new Color();;
		
		obj = GameObject.Find ( "bulle" );
		sprt = obj.GetComponent<tk2dSprite>() ;
		color = sprt.color ;

		objt = GameObject.Find ( "textbulle" );
		textmesh = objt.GetComponent<tk2dTextMesh>() ;

		colort = color ;
		colort.r = 0 ;
		colort.g = 0 ;
		colort.b = 0 ;

		float target = 1 ;

		objt.GetComponent<tk2dTextMesh>().text = texte ;
		objt.GetComponent<tk2dTextMesh>().Commit() ;

		// The clamps set alpha exactly to the target, which lets the exact != test end the loop.
		while ( color.a != target ) 
		{
			if ( color.a > target) 
			{
				color.a -= 0.08f ;
				if ( color.a < target) 
				{
					color.a = target;
				}
			}
			else
			{
				color.a += 0.08f ;
				if ( color.a > target)
				{
					color.a = target;
				}
			}
			
			sprt.color = color ;
			
			colort.a = color.a ;
			textmesh.color = colort;
			textmesh.Commit() ;
			
			yield return new WaitForSeconds( 0.03f ) ;
		}

		if ( time != 0 )
		{
			yield return new WaitForSeconds( time ) ;
		}

		StartCoroutine(Bulle_off() );

	}
	
	/// <summary>
	/// Fades the bubble out by 0.04 alpha every 0.03 s, about 25 steps or 0.75 s from full. Only
	/// then does it clear test_monnaie, reopening pickups.
	/// </summary>
	IEnumerator Bulle_off()
	{
		
		GameObject obj ;
		tk2dSprite sprt ;
		var color = new Color();
		
		GameObject objt ;
		tk2dTextMesh textmesh ;
		Color colort = new Color();;
		
		obj = GameObject.Find ( "bulle" );
		sprt = obj.GetComponent<tk2dSprite>() ;
		color = sprt.color ;
		
		objt = GameObject.Find ( "textbulle" );
		textmesh = objt.GetComponent<tk2dTextMesh>() ;
		
		colort = color ;
		colort.r = 0 ;
		colort.g = 0 ;
		colort.b = 0 ;
		
		float target = 0 ;

		while ( color.a != target ) 
		{
			if ( color.a > target) 
			{
				color.a -= 0.04f ;
				if ( color.a < target) 
				{
					color.a = target;
				}
			}
			else
			{
				color.a += 0.04f ;
				if ( color.a > target)
				{
					color.a = target;
				}
			}
			
			sprt.color = color ;
			
			colort.a = color.a ;
			textmesh.color = colort;
			textmesh.Commit() ;
			
			yield return new WaitForSeconds( 0.03f ) ;
		}
	
		MyProject.Common2.LittleMarket_globales2.test_monnaie = 0 ;
	}

	/// <summary>
	/// Swaps the open hand for the closed one. The closed hand jumps to a fixed point and slides
	/// back to where it was, then fl_porte_monnaie is set to 1.
	/// </summary>
	private void Rammasse_argent()
	{
		float delta = Time.deltaTime * 60f ;
		GameObject obj ;
		Vector3 localPosition ;

		Vector3 save ;

		obj = GameObject.Find ( "mainouverte" ) ;
		LittleMarket_Helper.SetVisible ( obj , false ) ;

		obj = GameObject.Find ( "mainfermee" ) ;
		localPosition = obj.transform.localPosition ;
		save = localPosition ;
		localPosition.x = -0.962f ;
		localPosition.y = -0.247f ;
		obj.transform.localPosition = localPosition ;							
		StartCoroutine(LittleMarket_tools2.MoveSpriteXY( "mainfermee" , save.x  , save.y , 4f*delta , true ) );	
		MyProject.Common2.LittleMarket_globales2.fl_porte_monnaie = 1 ;				

	}

}
