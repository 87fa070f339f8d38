/*
 * Handles the pay button, which works in two taps. Clicks are ignored while the list panel is open
 * (liste is 1) or while panier is 0. The first tap nudges the button and plays a click. The second
 * tap starts checkout once: it slides in the hand and the purse, swaps the basket icon, sets
 * caisse, hides the goods, pulls the scale tab, gives out the till money and, in Mode_Game 1,
 * slides in the card. fl_payer then blocks any repeat.
 */
using UnityEngine;
public class LittleMarket_payer : MonoBehaviour
{
	public Camera m_ViewCamera;
	/// <summary>
	/// Static, so the tap count is shared by every instance and survives scene reloads. Values
	/// cycle 1, 2, 1, 2 because anything above 2 wraps back to 1.
	/// </summary>
	public static int nb_touch=0;
	public GameObject objhome;

	void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}

	void Update()
	{
		RaycastHit hitInfo;
		Ray ray;
		float delta = Time.deltaTime * 60;
// on ne fait rien si liste est a 1
		if(MyProject.Common2.LittleMarket_globales2.liste == 1)
			return;

		if(Input.GetMouseButtonDown ( 0 ))
		{
			ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition );
			if(GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f ))
			{
				if(MyProject.Common2.LittleMarket_globales2.panier == 0)
					return;
				nb_touch = nb_touch + 1;
				if(nb_touch > 2)
				{
					nb_touch = 1;
				}
				switch(nb_touch)
				{
					case 1 :
						StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("payer",-0.1f,0f,16.0f*delta));
						LittleMarket_tools2.Play_sfx("clic_sfx");
						break;
					case 2 :
						// A second tap after payment has already started returns with nb_touch
						// still at 2, so the next tap wraps to 1 and only nudges the button again.
						if(MyProject.Common2.LittleMarket_globales2.fl_payer == 1)
							return;
						StartCoroutine(LittleMarket_fade2.Fade(0.7f, 1));

						StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("mainouverte",1.78f,0f,24.0f*delta));
						StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("portemonaie",-1.08f,0f,24.0f*delta));

						LittleMarket_tools2.Change_Sprites_Position("panierback","icone_porte_monnaie");

						LittleMarket_tools2.Play_sfx("sfx_coin_purse");

						MyProject.Common2.LittleMarket_globales2.caisse = 1;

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

						break;
				}
			}
		}
	}
}
