/*
 * Shows and rocks a bag sprite while the shared flag assez is 1 and fruits is not negative. When
 * the player clicks the bag, it moves the fruits on the scale into it. Each fruits_0 to fruits_9
 * object is detached, renamed toto plus its index and animated towards a fixed point. The purchase
 * is then recorded through LittleMarket_tools2 and the shared scale state is reset. Setting assez
 * to 0 afterwards hides the bag from the next frame on.
 */
using UnityEngine;

public class LittleMarket_big_dedant : MonoBehaviour {

	/// <summary>
	/// Euler angles for the bag's rocking; only z is ever changed.
	/// </summary>
	public Vector3 vect ;

	/// <summary>
	/// Static, so every instance of this script shares one rocking direction: 0 swings z upward, 1
	/// swings it back down.
	/// </summary>
	public static int fl = 0 ;
	public Camera m_ViewCamera  ;
	public RaycastHit hitInfo ;
	public Ray ray ;
	public GameObject obj_balance ;
	public GameObject obj_cherche ;
	public GameObject obj_toto ;
	public GameObject obj_clone ;

	void Start () 
	{
		m_ViewCamera = GameObject.Find ("Camera").GetComponent<Camera>();   //récupération du componant "camera" de l'objet "Camera"
		GameObject obj ;
		obj = GameObject.Find ("big_caba" );
		LittleMarket_Helper.SetVisible ( obj , false );
		vect.x = 0 ;
		vect.y = 0 ;
		vect.z = 0 ;
	}

	void Update () 
	{
		long n ;
		// Scales per-frame steps to a 60 fps rate, so at 60 fps delta is about 1 and at 30 fps
		// about 2.
		float delta = Time.deltaTime * 60f ;
		
		GameObject obj = GameObject.Find ( "big_caba" );
		// The bag shows only while assez is 1; otherwise it is hidden and neither the rocking nor
		// the click handling runs.
		if ( MyProject.Common2.LittleMarket_globales2.assez == 1 )
		{
			LittleMarket_Helper.SetVisible ( obj , true );
		}
		else
		{
			LittleMarket_Helper.SetVisible ( obj , false );
			return ;
		}
		
		if ( MyProject.Common2.LittleMarket_globales2.fruits < 0 )
		{
			LittleMarket_Helper.SetVisible ( obj , false );
			return ;
		}
		else
		{
			LittleMarket_Helper.SetVisible ( obj , true );
		}

		// z grows by 1.5 per 60 fps frame until it passes 8, then shrinks until it passes -8. The
		// bag swings between about ±8 degrees, overshooting by up to one step.
		switch ( fl )
		{
			case 0 :
				vect.z += 1.5f * delta ;
				if ( vect.z > 8 )
				{
					fl = 1 ;
				}
			break ;
			
			case 1 :
				vect.z -= 1.5f * delta ;
				if ( vect.z < -8 )
				{
					fl = 0 ;
				}
			break ;
		}
		Quaternion rot2 = Quaternion.Euler(vect);
		obj.transform.localRotation = rot2 ;

		// While fl_payer or Flags is 1 the bag keeps rocking but ignores clicks.
		if ( MyProject.Common2.LittleMarket_globales2.fl_payer == 1 )
		{
			return ;
		}

		if ( MyProject.Common2.LittleMarket_globales2.Flags == 1 )
		{
			return ;
		}


		
		if (Input.GetMouseButtonDown (0) ) 
		{
			
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition) ;     
			if ( GetComponent<Collider>().Raycast (ray, out hitInfo, 100000000) ) 
			{
				// Start speed of the first found fruit. Each later found fruit moves 0.8 slower,
				// so with all ten present they run 9.0, 8.2 … 1.8, each times delta.
				float vt = 9.0f;
				Vector3 rot = new Vector3( ) ;
				rot.x = 0 ;
				rot.y = 0 ;
				rot.z = 0 ;

				Vector3 scale = new Vector3 () ;
				scale.x =0.6f ;
				scale.y = 0.6f ;
				scale.z = 1.0f ;

				// Items dropped by the previous click are removed, whatever slots are empty.
				LittleMarket_tools2.clear_toto () ;
				LittleMarket_tools2.Play_sfx ( "sfx_go_basket" );

				// All four branches run the same steps and differ only in id = balance + 15 ×
				// (state_game − 1). For example, state 3 with balance 2 gives id 32. In case 1,
				// balance is passed directly, which equals id there. Any other state only plays
				// the sound and clears assez.
				switch ( MyProject.Common2.LittleMarket_globales2.state_game )
				{
					case 1 :
						MyProject.Common2.LittleMarket_globales2.id = MyProject.Common2.LittleMarket_globales2.balance ;
						for ( n = 0 ; n < 10 ; n++ )
						{
							obj_balance = GameObject.Find ( "fruits_" + n );
							if ( obj_balance == null )
							{
								continue ;
							}

							// Detaching makes localPosition a world position. Renaming stops the
							// next Find for fruits_ from returning the same object and lets
							// MoveSpriteXY find it under its new toto name.
							obj_balance.transform.parent = null ;
							obj_balance.name = "toto" + n ;
							Vector3 obj_pos = obj_balance.transform.localPosition;
							// Gives each fruit its own depth: n = 3 gives -13.08.
							obj_pos.z = -13.05f - (n/100.0f) ;

							obj_balance.transform.localPosition = obj_pos ;
							obj_balance.transform.localScale = scale ;

							Quaternion rot3 = Quaternion.Euler(rot);
							obj_balance.transform.localRotation = rot3 ;

							StartCoroutine(LittleMarket_tools2.MoveSpriteXY( "toto" + n , 0.791f , 0.804f, vt * delta , true ) );

							vt -= 0.8f ;
							// Each found fruit gets a different tilt: 0, 100, 200 degrees and so
							// on.
							rot.z += 100 ;
						}
						LittleMarket_tools2.Modifie_liste ( MyProject.Common2.LittleMarket_globales2.balance ) ;
						// A negative fruits also hides the bag on later frames, through the check
						// above.
						MyProject.Common2.LittleMarket_globales2.fruits = -1 ;
						MyProject.Common2.LittleMarket_globales2.nb_fruits = -1 ;

						MyProject.Common2.LittleMarket_globales2.balance = -1 ;
						LittleMarket_tools2.Clear_target_balance() ; 

						MyProject.Common2.LittleMarket_globales2.panier = 1 ;
						LittleMarket_tools2.Clear_poids() ;
					break ;
					
					case 2 :
						MyProject.Common2.LittleMarket_globales2.id = 15 + MyProject.Common2.LittleMarket_globales2.balance ;
						for ( n = 0 ; n < 10 ; n++ )
						{
							obj_balance = GameObject.Find ( "fruits_" + n );
							if ( obj_balance == null )
							{
								continue ;
							}

							obj_balance .transform.parent = null ;
							obj_balance.name = "toto" + n ;
							Vector3 obj_pos = obj_balance.transform.localPosition;
							obj_pos.z = -13.05f - (n/100.0f) ;

							obj_balance.transform.localPosition = obj_pos ;
							obj_balance.transform.localScale = scale ;

							Quaternion rot4 = Quaternion.Euler(rot);
							obj_balance.transform.localRotation = rot4 ;

							StartCoroutine(LittleMarket_tools2.MoveSpriteXY( "toto" + n , 0.791f, 0.804f, vt * delta ,true) );

							vt -= 0.8f ;
							rot.z += 100 ;
						}
						LittleMarket_tools2.Modifie_liste ( MyProject.Common2.LittleMarket_globales2.id ) ;
						MyProject.Common2.LittleMarket_globales2.fruits = -1 ;
						MyProject.Common2.LittleMarket_globales2.nb_fruits = -1 ;

						MyProject.Common2.LittleMarket_globales2.balance = -1 ;
						LittleMarket_tools2.Clear_target_balance() ; 

						MyProject.Common2.LittleMarket_globales2.panier = 1 ;
						LittleMarket_tools2.Clear_poids() ;
					break ;

					case 3 :

						MyProject.Common2.LittleMarket_globales2.id = 30 + MyProject.Common2.LittleMarket_globales2.balance ;
						for ( n = 0 ; n < 10 ; n++ ) 
						{
							obj_balance = GameObject.Find ( "fruits_" + n );
							if ( obj_balance == null )
							{
								continue ;
							}

							obj_balance .transform.parent = null ;
							obj_balance.name = "toto" + n ;
							Vector3 obj_pos = obj_balance.transform.localPosition;
							obj_pos.z = -13.05f - (n/100.0f) ;

							obj_balance.transform.localPosition = obj_pos ;
							obj_balance.transform.localScale = scale ;

							Quaternion rot5 = Quaternion.Euler(rot);
							obj_balance.transform.localRotation = rot5 ;

							StartCoroutine(LittleMarket_tools2.MoveSpriteXY( "toto" + n , 0.791f, 0.804f , vt * delta ,true) );

							vt -= 0.8f ;
							rot.z += 100 ;

						}
						LittleMarket_tools2.Modifie_liste ( MyProject.Common2.LittleMarket_globales2.id ) ;
						MyProject.Common2.LittleMarket_globales2.fruits = -1 ;
						MyProject.Common2.LittleMarket_globales2.nb_fruits = -1 ;

						MyProject.Common2.LittleMarket_globales2.balance = -1 ;
						LittleMarket_tools2.Clear_target_balance() ; 

						MyProject.Common2.LittleMarket_globales2.panier = 1 ;
						LittleMarket_tools2.Clear_poids() ;
					break ;
					
					case 4 :
						MyProject.Common2.LittleMarket_globales2.id = 45 + MyProject.Common2.LittleMarket_globales2.balance ;
						for ( n = 0 ; n < 10 ; n++ )
						{
							obj_balance = GameObject.Find ( "fruits_" + n );
							if ( obj_balance == null )
							{
								continue ;
							}

							obj_balance .transform.parent = null ;
							obj_balance.name = "toto" + n ;
							Vector3 obj_pos = obj_balance.transform.localPosition;
							obj_pos.z = -13.05f - (n/100.0f) ;
							
							obj_balance.transform.localPosition = obj_pos ;
							obj_balance.transform.localScale = scale ;
							
							Quaternion rot6 = Quaternion.Euler(rot);
							obj_balance.transform.localRotation = rot6 ;

							StartCoroutine(LittleMarket_tools2.MoveSpriteXY( "toto" + n , 0.791f, 0.804f , vt * delta ,true) );

							vt -= 0.8f ;
							rot.z += 100 ;
						}
						LittleMarket_tools2.Modifie_liste ( MyProject.Common2.LittleMarket_globales2.id ) ;
						MyProject.Common2.LittleMarket_globales2.fruits = -1 ;
						MyProject.Common2.LittleMarket_globales2.balance = -1 ;
						MyProject.Common2.LittleMarket_globales2.nb_fruits = -1 ;
						LittleMarket_tools2.Clear_target_balance() ; 

						MyProject.Common2.LittleMarket_globales2.panier = 1 ;
						LittleMarket_tools2.Clear_poids() ;
					break ;
				}
				
				// Hides the bag from the next frame on and stops a second click from repeating the
				// transfer.
				MyProject.Common2.LittleMarket_globales2.assez = 0 ;
			}
		}
	}
}
