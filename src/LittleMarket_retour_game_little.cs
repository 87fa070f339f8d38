/*
 * Returns to the menu scene when clicked. The click sets Mode_Game to 0, starts the menu fade and
 * sets nextlevel, and later frames load the scene once the fade is opaque.
 */
using UnityEngine;

public class LittleMarket_retour_game_little : MonoBehaviour {
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;

	// Use this for initialization
	void Start () {
			m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {

		// While options is 1 this handler does nothing, including the pending scene load.
		if (MyProject.Common2.LittleMarket_globales2.options==1) return;
		//si on a changé de niveau
		if (MyProject.Common2.LittleMarket_globales2.nextlevel==1) 
		{
			GameObject obj= GameObject.Find("fade_menu");
			tk2dSprite spr;
			spr = obj.GetComponent<tk2dSprite>();
			// Polls the fade sprite's alpha each frame; the scene loads only once it reaches 1,
			// and nextlevel is cleared first so the load is asked for once.
			if (spr.color.a >=1.0f) 
			{
				MyProject.Common2.LittleMarket_globales2.nextlevel=0;
				Application.LoadLevel("oxybulmenu");
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (this.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000.0f))
			{
				LittleMarket_tools2.Play_sfx("clic_sfx");
				MyProject.Common2.LittleMarket_globales2.Mode_Game=0;
				StartCoroutine(LittleMarket_fade_menu.Fade(1.000f,0.000f));
				MyProject.Common2.LittleMarket_globales2.nextlevel=1;

			}
		}
	}
}
