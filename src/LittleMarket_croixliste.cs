/*
 * When the mouse button is released over this object's collider, it looks the object's name up in
 * a linked list held in LittleMarket_globales2. It only does this outside game mode and while the
 * shared flag test is not 1. On a match it hides and moves the object, and subtracts the entry's
 * price from three shared totals. It then refreshes three price texts, deletes the entry and
 * rebuilds the list. Setting test to 1 makes later releases return early while it stays 1.
 */
using UnityEngine;
using MyProject.Common2;

public class LittleMarket_croixliste : MonoBehaviour
{

    public Camera m_ViewCamera;

    void Start()
    {
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
    }

    void Update()
    {
		int pointer;
        RaycastHit hit;
        int trouve;
        Ray ray;
		GameObject objet;
		string nom;

		// The walk starts at the head index premiere and follows apres links; a negative link ends
		// it.
		pointer = LittleMarket_globales2.premiere;
		trouve = 0;
		if (LittleMarket_globales2.Mode_Game > 0) return;
        if (Input.GetMouseButtonUp(0))
        {   
			if (LittleMarket_globales2.test == 1) return;
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
            if (GetComponent<Collider>().Raycast(ray, out hit, 100000000.0f))
            {
			    objet = base.gameObject;
				nom = objet.name;
			   	for(;;)
			   	{
					// Entries with a negative id are never matched.
					if (LittleMarket_globales2.str [pointer].id >= 0)
					{
   				    	if (LittleMarket_globales2.str[pointer].Name == nom)
						{
							trouve = 1;
							break;
						}
					}
					pointer = LittleMarket_globales2.str[pointer].apres;
					if (pointer < 0) break;
				}
				// If no live entry has this name, nothing changes.
				if (trouve == 0) return;
				LittleMarket_Helper.SetVisible(objet, false);
                Vector3 pos = objet.transform.localPosition;
                // Only x and y are set; z keeps its value.
                pos.x = 2f;
                pos.y = 2f;
                objet.transform.localPosition = pos;
                LittleMarket_globales2.prix_a_payer -= LittleMarket_globales2.str[pointer].prix;
                LittleMarket_globales2.prix_liste -= LittleMarket_globales2.str[pointer].prix;
                LittleMarket_globales2.prix_marchandises -= LittleMarket_globales2.str[pointer].prix;
                // Rounding to cents drops float drift, for example 6.8999996 becomes 6.9.
                LittleMarket_globales2.prix_a_payer = Mathf.Round(LittleMarket_globales2.prix_a_payer * 100f) / 100f;
                LittleMarket_globales2.prix_marchandises = Mathf.Round(LittleMarket_globales2.prix_marchandises * 100f) / 100f;
                LittleMarket_globales2.prix_liste = Mathf.Round(LittleMarket_globales2.prix_liste * 100f) / 100f;
                LittleMarket_tools2.Change_Texte("prixcaisse", LittleMarket_globales2.prix_a_payer, LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
                LittleMarket_tools2.Change_Texte("prixmarchandises", LittleMarket_globales2.prix_marchandises, LittleMarket_tools2.monaie[LittleMarket_globales2.language], string.Empty);
                LittleMarket_tools2.Change_Texte("Textprix", LittleMarket_globales2.prix_liste, LittleMarket_tools2.monaie[LittleMarket_globales2.language] + "----", "----");
				// Deletion comes after the price reads, which still use pointer to index this
				// entry.
				LittleMarket_tools2.del_str (pointer);
				LittleMarket_tools2.Update_Liste ();
				LittleMarket_globales2.test = 1;
			}
        }
    }
}
