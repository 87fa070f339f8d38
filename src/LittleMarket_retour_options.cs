/*
 * Closes the options menu on a click: fades the sub menu, slides the choice bubble out to x 4,
 * clears options and shows the plugin GUI and button again.
 */
using UnityEngine;

public class LittleMarket_retour_options : MonoBehaviour {
	public GameObject objthis;
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;

	// Use this for initialization
	void Start () {
		objthis = this.gameObject;
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {

		float delta = Time.deltaTime * 60.0f;

		if (MyProject.Common2.LittleMarket_globales2.move==1) return;

		if (Input.GetMouseButtonDown(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (this.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000.0f))
			{
				LittleMarket_tools2.Play_sfx("clic_sfx");

				StartCoroutine(LittleMarket_fade_sub_menu.Fade(0.000f,0.000f));

				// move 1 stops other move-checked handlers while the bubble leaves.
				MyProject.Common2.LittleMarket_globales2.move=1;

				StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_choix",4.000f,-0.921f,24.0f*delta,true,false));
				// Clearing options lets handlers that stop on options == 1, such as the menu
				// return, respond again.
				MyProject.Common2.LittleMarket_globales2.options=0;
				Dalberix.chocoPlugins.Instance().ShowGUI(true);
				Dalberix.chocoPub_Button.GetInstance().Show(true);
			}
		}
	}


}
