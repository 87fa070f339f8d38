/*
 * Opens the shopping list panel. A click on this object's collider opens it; setting force_lister
 * to 1 also opens it, with no click or hit needed. Update does nothing while Flags is non-zero or
 * move, popup or assez is 1, or once liste is already 1. Opening refreshes the list and sets liste
 * to 1, which keeps LittleMarket_payer inactive until LittleMarket_payerliste resets it. In
 * Mode_Game 2 each non-forced opening uses up one of the nbliste allowances through
 * Verif_mode_game_liste, which updates the counter text, its colour and the icon.
 */
using UnityEngine;
using System;
public class LittleMarket_panier : MonoBehaviour
{
	public Camera m_ViewCamera;

	/// <summary>
	/// Six RGB triples read at nbliste × 3. For example, nbliste 2 reads indices 6 to 8, giving
	/// (0.8, 0, 0).
	/// </summary>
	public static float[] color_texte = new float[] 
	{ 
		0.0f, 0.0f, 0.0f,  // noir
		1.0f, 0.0f, 0.0f,   // rouge
		0.8f, 0.0f, 0.0f,   // rouge
		0.6f, 0.0f, 0.0f,   // rouge
		0.4f, 0.0f, 0.0f,   // rouge
		0.0f, 0.0f, 0.0f,   // noir
	};
	/// <summary>
	/// Icon names indexed by nbliste after it is lowered, so nbliste must be between 0 and 4 at
	/// that point.
	/// </summary>
	public static string[] names_icones_liste = new string[] {"icone_liste_ghost","icone_liste5","icone_liste4","icone_liste3","icone_liste2"};
	void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		LittleMarket_tools2.Clear_Liste();
	}

	void Update()
	{
		RaycastHit hitInfo;
		Ray ray;
		float delta = Time.deltaTime * 60;
		if(MyProject.Common2.LittleMarket_globales2.Flags != 0)
			return;

// on ne fait rien si move est a 1

		if(MyProject.Common2.LittleMarket_globales2.move==1)
			return;

// on ne fait rien si popup est a 1

		if(MyProject.Common2.LittleMarket_globales2.popup==1)
			return;

// on ne fait rien si assez est a 1
		if(MyProject.Common2.LittleMarket_globales2.assez == 1)
			return;

		if(Input.GetMouseButtonDown ( 0 )  || MyProject.Common2.LittleMarket_globales2.force_lister == 1)
		{
			ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition );
			if(GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f ) || MyProject.Common2.LittleMarket_globales2.force_lister == 1)
			{
				if(MyProject.Common2.LittleMarket_globales2.liste == 1)
					return;
				if(MyProject.Common2.LittleMarket_globales2.Mode_Game == 2)
				{
					if(Verif_mode_game_liste() == 1)
						return;
				}

				LittleMarket_tools2.Update_Liste();
				// A forced opening places the panel at -0.244 - 1.157 = -1.401, the end point of
				// the animated slide, and clears force_lister so it fires only once.
				if(MyProject.Common2.LittleMarket_globales2.force_lister == 1)
				{
					LittleMarket_tools2.Place_objet("listegauche",-1.401f, -0.013f);
					MyProject.Common2.LittleMarket_globales2.force_lister = 0;
				}
				else
				{
					LittleMarket_tools2.Place_objet("listegauche",-0.244f, -0.013f);
					StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("listegauche",-1.157f,0f,24.0f*delta));
					LittleMarket_tools2.Play_sfx("pop_up_sfx");
					StartCoroutine(LittleMarket_fade2.Fade(0.7f, 1));
				}
				MyProject.Common2.LittleMarket_globales2.liste = 1;


			}
		}
	}

	/// <summary>
	/// Returns 0 from each of its exits. At zero allowances it shows iconeliste2 and clears the
	/// whole list. A forced opening does not use up an allowance. Otherwise nbliste goes down by
	/// one; for example, 3 becomes 2, which writes "2 x", colours it (0.8, 0, 0) and shows
	/// icone_liste3. This needs nbliste to be 5 or less beforehand.
	/// </summary>
	int Verif_mode_game_liste()
	{
		tk2dTextMesh mesh;
		tk2dSprite sprite;
		GameObject obj;
	    Color colort;

		if(MyProject.Common2.LittleMarket_globales2.nbliste == 0)
		{
			obj = GameObject.Find("iconeliste2");
			LittleMarket_Helper.SetVisible(obj, true);
			LittleMarket_tools2.Clear_Liste_all();
			return(0);
		}
		if(MyProject.Common2.LittleMarket_globales2.force_lister == 1)
		{
			return(0);
		}
		MyProject.Common2.LittleMarket_globales2.nbliste--;
		obj = GameObject.Find("texteiconeliste");
		string result = MyProject.Common2.LittleMarket_globales2.nbliste.ToString("0");
		obj.GetComponent<tk2dTextMesh>().text=result+" x";
		obj.GetComponent<tk2dTextMesh>().Commit();
		if(MyProject.Common2.LittleMarket_globales2.nbliste == 0)
		{
			// When the last allowance is used, the text is hidden, but its colour and the icon are
			// still updated from index 0.
			LittleMarket_Helper.SetVisible(obj, false);
		}
		mesh = obj.GetComponent<tk2dTextMesh>();
		colort = mesh.color;
		colort.r = color_texte[MyProject.Common2.LittleMarket_globales2.nbliste*3];
		colort.g = color_texte[MyProject.Common2.LittleMarket_globales2.nbliste*3+1];
		colort.b = color_texte[MyProject.Common2.LittleMarket_globales2.nbliste*3+2];
		mesh.color = colort;
		obj = GameObject.Find("iconeliste");
		sprite = obj.GetComponent<tk2dSprite>();
		sprite.SetSprite(names_icones_liste[MyProject.Common2.LittleMarket_globales2.nbliste]);
		return(0);
	}
}
