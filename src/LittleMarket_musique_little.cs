/*
 * Switches background music on and off from a clickable object. Start applies the shared
 * musique_on_off value once, and Update flips that value on each left click that hits this
 * object's collider, unless move is 1. Value 0 places musique_non at (3, 3) and plays track 0;
 * value 1 places it at (1.085, 0.328) and stops the music. Any other value matches neither case
 * and changes nothing.
 */
using UnityEngine;

public class LittleMarket_musique_little : MonoBehaviour
{
	public GameObject objthis;
	public GameObject obj;
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;

	// Use this for initialization
	void Start () {
		objthis = gameObject;
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		switch(MyProject.Common2.LittleMarket_globales2.musique_on_off)
		{
			case 0 :
				// avec son
				LittleMarket_tools2.Place_objet("musique_non",3f,3f);
				LittleMarket_tools2.Play_musique(0);
				break;
			case 1 :
				// sans son
				LittleMarket_tools2.Place_objet("musique_non",1.085f,0.328f);
				LittleMarket_tools2.Stop_musique();
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {

// on ne fait rien si move est a 1

		if(MyProject.Common2.LittleMarket_globales2.move==1)
			return;

		if(Input.GetMouseButtonDown ( 0 ))
		{
			ray = m_ViewCamera.ScreenPointToRay( Input.mousePosition );
			if(GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f ))
			{
				// XOR with 1 toggles between the two handled states: 0 ^ 1 = 1 selects "sans son",
				// and 1 ^ 1 = 0 selects "avec son".
				MyProject.Common2.LittleMarket_globales2.musique_on_off ^= 1;
				switch(MyProject.Common2.LittleMarket_globales2.musique_on_off)
				{
					case 0 :
						// avec son
						LittleMarket_tools2.Play_sfx("clic_sfx");
						LittleMarket_tools2.Place_objet("musique_non",3f,3f);
						LittleMarket_tools2.Play_musique(0);
						break;
					case 1 :
						// sans son
						LittleMarket_tools2.Play_sfx("clic_sfx");
						LittleMarket_tools2.Place_objet("musique_non",1.085f,0.328f);
						LittleMarket_tools2.Stop_musique();
						break;
				}
			}
		}
	}
}
