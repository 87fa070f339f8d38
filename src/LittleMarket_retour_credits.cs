/*
 * Closes the credits panel either on a click or on its own once credits_fini is 1. Either way it
 * moves the panel to y 8, slides the options choice bubble back, clears credits_en_cours and hides
 * the credits text.
 */
using UnityEngine;


public class LittleMarket_retour_credits : MonoBehaviour {
	public GameObject objthis;
	public GameObject obj;
	public Vector3 rotate;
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
		// The automatic close plays no sound and clears credits_fini so it happens only once.
		if (MyProject.Common2.LittleMarket_globales2.credits_fini==1) 
		{

			LittleMarket_tools2.Place_objet("bulle_options_little_credits",-1.099f,8.000f);
			// move 1 blocks the other move-checked handlers while the bubble slides in.
			MyProject.Common2.LittleMarket_globales2.move=1;

			StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_choix",-1.099f,-0.921f,24.0f*delta,true,false));
			MyProject.Common2.LittleMarket_globales2.credits_en_cours=0;
			obj = GameObject.Find("texte_credits");
			LittleMarket_Helper.SetVisible(obj, false);
			MyProject.Common2.LittleMarket_globales2.credits_fini=0;
		}


		if (Input.GetMouseButtonDown(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (this.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000.0f))
			{
				LittleMarket_tools2.Play_sfx("clic_sfx");
				// Unlike the automatic close, a click leaves credits_fini as it is.
				LittleMarket_tools2.Place_objet("bulle_options_little_credits",-1.099f,8.000f);
				MyProject.Common2.LittleMarket_globales2.move=1;

				StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_choix",-1.099f,-0.921f,24.0f*delta,true,false));
				MyProject.Common2.LittleMarket_globales2.credits_en_cours=0;
				obj = GameObject.Find("texte_credits");
				LittleMarket_Helper.SetVisible(obj, false);
			}
		}
	}


}
