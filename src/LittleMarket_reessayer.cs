/*
 * Resets the shopping list for a new try when its icon is clicked. Update ignores input while
 * "iconeliste2" is not visible or while the shared move flag is 1. A hit on this object's collider
 * slides the left panel, starts a fade and sets re. On a later frame, once move is no longer 1,
 * re_init_liste clears the shared basket, checkmark and cash state, rebuilds the list and hides
 * the icon. Verif_mode_game_liste then redraws the counter text and icon for the reset list count.
 */
using UnityEngine;

public class LittleMarket_reessayer : MonoBehaviour {
	public GameObject objthis;
	public GameObject obj;
	public Vector3 rotate;
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	public int re;
	/// <summary>
	/// RGB triplets read at index nbliste * 3, so nbliste must stay between 0 and 5; for nbliste 5
	/// the reads are indices 15 to 17, all 0.
	/// </summary>
	public static float[] color_texte = new float[] { 
		0.0f, 0.0f, 0.0f, //x0
		1.0f, 0.0f, 0.0f, //x1: 100% red
		0.8f, 0.0f, 0.0f, //x2: 80% red
		0.6f, 0.0f, 0.0f, //x3: 60% red
		0.4f, 0.0f, 0.0f, //x4: 40% red
		0.0f, 0.0f, 0.0f //x5
	};

	/// <summary>
	/// Sprite name per list count, indexed by nbliste; re_init_liste sets nbliste to 5, which picks
	/// the last entry.
	/// </summary>
	public static string [] names_icones_liste = new string[] { 
		"icone_liste_ghost","icone_liste5","icone_liste4","icone_liste3","icone_liste2","icone_liste" 
	};
	// Use this for initialization
	void Start () {
		objthis = this.gameObject;
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		re = 0;
	}
	
	// Update is called once per frame
	void Update () {

		// Scales speed to a 60 fps frame: a 1/30 s frame gives 2, so 24*delta is 48.
		float delta = Time.deltaTime * 60.0f;
		if(LittleMarket_tools2.isVisible("iconeliste2")==false) return;

		// re is 1 after a hit; the reset waits here until move is no longer 1, then runs once.
		if(re==1)
		{
			if (MyProject.Common2.LittleMarket_globales2.move==1) return;
			re_init_liste();
			re=0;
		}

		if(MyProject.Common2.LittleMarket_globales2.move==1) return;

		if (Input.GetMouseButtonDown(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			// Casts against this collider only, so clicks on other objects are ignored.
			if (this.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000.0f))
			{
				LittleMarket_tools2.Play_sfx("clic_sfx");
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("listegauche",1.157f,0.0f,24.0f*delta));
				StartCoroutine(LittleMarket_fade2.Fade(0.000f,1));
				LittleMarket_tools2.Play_sfx("pop_up_sfx");
				re=1;
			}
		}//fin clic
	}

	private void re_init_liste()
	{
		int i;
		GameObject item;

		MyProject.Common2.LittleMarket_globales2.force_payer=0;
		MyProject.Common2.LittleMarket_globales2.index_coche_tab1=0;
		MyProject.Common2.LittleMarket_globales2.index_coche_tab2=0;
		MyProject.Common2.LittleMarket_globales2.index_coche_tab3=0;
		MyProject.Common2.LittleMarket_globales2.index_coche_tab4=0;


		// Each of the four tabs keeps 15 slots, and -1 marks a slot with no checkmark.
		for(i=0;i<15;i++){
			MyProject.Common2.LittleMarket_globales2.stocke_coche_tab1[i]=-1;
			MyProject.Common2.LittleMarket_globales2.stocke_coche_tab2[i]=-1;
			MyProject.Common2.LittleMarket_globales2.stocke_coche_tab3[i]=-1;
			MyProject.Common2.LittleMarket_globales2.stocke_coche_tab4[i]=-1;
		}
		MyProject.Common2.LittleMarket_globales2.nb_items_valide_tab1=0;
		MyProject.Common2.LittleMarket_globales2.nb_items_valide_tab2=0;
		MyProject.Common2.LittleMarket_globales2.nb_items_valide_tab3=0;
		MyProject.Common2.LittleMarket_globales2.nb_items_valide_tab4=0;

		// Removes the basket's goods, whatever slots are empty.
		LittleMarket_tools2.clear_toto();

		for(i=0;i<60;i++){
			MyProject.Common2.LittleMarket_globales2.tb_id[i]=0;
		}

		LittleMarket_tools2.Clear_Coches();
		MyProject.Common2.LittleMarket_globales2.caisse=0;
		LittleMarket_payer.nb_touch=0;
		// Flags stays 1 while the clearing and refill calls run and goes back to 0 after them.
		MyProject.Common2.LittleMarket_globales2.Flags=1;
		LittleMarket_tools2.Clear_marchandises();
		LittleMarket_tools2.Clear_poids();
		LittleMarket_tools2.Clear_Fric();
		LittleMarket_tools2.Clear_target_balance();
		LittleMarket_tools2.Clear_poids();
		LittleMarket_tools2.InitCaisse();
		LittleMarket_tools2.Free_Liste();
		LittleMarket_tools2.Init_liste();
		// The list is filled again only when Mode_Game is 1 or more; with 0 it stays as Init_liste
		// left it.
		if (MyProject.Common2.LittleMarket_globales2.Mode_Game>=1) LittleMarket_tools2.Rempli_liste();
		MyProject.Common2.LittleMarket_globales2.Flags=0;
		MyProject.Common2.LittleMarket_globales2.fl_pickup = 0;
		item = GameObject.Find("iconeliste2");
		LittleMarket_Helper.SetVisible(item, false);
		MyProject.Common2.LittleMarket_globales2.liste = 0;
		// nbliste must be set before Verif_mode_game_liste, which indexes both static tables with
		// it.
		MyProject.Common2.LittleMarket_globales2.nbliste = 5;
		Verif_mode_game_liste();
	}


	private void Verif_mode_game_liste()
	{
		tk2dTextMesh mesh;
		tk2dSprite spr;
		Color couleur;
		GameObject obj2;
		int i;
		string chiffre;


		// Hides panels paneauvalide1 through paneauvalide15.
		for(i=1;i<16;i++)
		{
			obj2 = GameObject.Find("paneauvalide" + (i));
			LittleMarket_Helper.SetVisible(obj2, false);
		}

		obj2 = GameObject.Find("texteiconeliste");
		LittleMarket_Helper.SetVisible(obj2, true);
		// For nbliste 5 the text becomes "5 x".
		chiffre = MyProject.Common2.LittleMarket_globales2.nbliste.ToString("0") + " x";
		obj2.GetComponent<tk2dTextMesh>().text = chiffre;
		obj2.GetComponent<tk2dTextMesh>().Commit();

		mesh = obj2.GetComponent<tk2dTextMesh>();
		couleur = mesh.color;
		couleur.r = color_texte[MyProject.Common2.LittleMarket_globales2.nbliste * 3 + 0];
		couleur.g = color_texte[MyProject.Common2.LittleMarket_globales2.nbliste * 3 + 1];
		couleur.b = color_texte[MyProject.Common2.LittleMarket_globales2.nbliste * 3 + 2];
		mesh.color = couleur;

		obj2 = GameObject.Find("iconeliste");
		LittleMarket_Helper.SetVisible(obj2, true);
		spr = obj2.GetComponent<tk2dSprite>();
		spr.SetSprite(names_icones_liste[MyProject.Common2.LittleMarket_globales2.nbliste]);

	}
}
