/*
 * Starts checkout from the pay button inside the list panel. It runs only while payerliste is
 * visible or force_payer is 1, and not while move is 1. It needs a non-zero prix_marchandises and
 * a checkout not yet started (fl_payer is 0). It slides the list back out, shows a bottom-left
 * banner and runs the same checkout steps as the second tap in LittleMarket_payer. Finally it
 * clears liste, so the basket and pay-button scripts respond again.
 */
using UnityEngine;
public class LittleMarket_payerliste : MonoBehaviour
{
	public Camera m_ViewCamera;

	void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}

	void Update()
	{
		RaycastHit hitInfo;
		Ray ray;
		float delta = Time.deltaTime * 60;

// on ne fait rien si move est a 1
		if(MyProject.Common2.LittleMarket_globales2.move==1)
			return;

// on verifie que la liste est visible
		if(LittleMarket_tools2.isVisible("payerliste") == false && MyProject.Common2.LittleMarket_globales2.force_payer==0)
			return;

		// force_payer stands in for both the click and the hit test, so checkout can be started
		// without input. It is left unchanged here; after one run, fl_payer being 1 makes later
		// frames return early.
		if ( Input.GetMouseButtonDown ( 0 ) || MyProject.Common2.LittleMarket_globales2.force_payer == 1)
		{
			ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition );
			if(GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f ) || MyProject.Common2.LittleMarket_globales2.force_payer == 1)
			{
				if(MyProject.Common2.LittleMarket_globales2.prix_marchandises == 0)
					return;
				if(MyProject.Common2.LittleMarket_globales2.fl_payer == 1)
					return;
				// The +1.157 slide is the reverse of the -1.157 slide that opened the list in
				// LittleMarket_panier.
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("listegauche",1.157f,0f,24.0f*delta));
				LittleMarket_tools2.Play_sfx("pop_up_sfx");
				Dalberix.chocoPub.GetInstance().Banner_Show(Dalberix.eChocoPub_BannerPosition.BOTTOMLEFT);

				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("mainouverte",1.78f,0f,24.0f*delta));
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("portemonaie",-1.08f,0f,24.0f*delta));

				LittleMarket_tools2.Change_Sprites_Position("panierback","icone_porte_monnaie");

MyProject.Common2.LittleMarket_globales2.caisse = 1;

LittleMarket_tools2.Play_sfx("sfx_coin_purse");
				LittleMarket_tools2.cache_marchandises_balance();
				LittleMarket_tools2.cache_marchandises_panier();

				// on tire la tirette balance

				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("tirette_balance",-1.65f,0f,16.0f*delta));
				// on donne les billets de la caisse
				LittleMarket_tools2.InitCaisse();
				if(MyProject.Common2.LittleMarket_globales2.Mode_Game == 1)
				{
					StartCoroutine(LittleMarket_tools2.MoveSpriteXY("cartebleue",0.439f,-0.873f,16.0f*delta,true,false));
				}

				MyProject.Common2.LittleMarket_globales2.fl_payer = 1;
				// Clearing liste re-enables LittleMarket_payer and lets LittleMarket_panier open
				// the list again.
				MyProject.Common2.LittleMarket_globales2.liste = 0;

			}
		}
	}
}
