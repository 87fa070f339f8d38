/*
 * Closes the help panel on a click and slides the options choice bubble back to (-1.099, -0.921),
 * hiding both help arrows and resetting id_aide to 0.
 */
using UnityEngine;

public class LittleMarket_retour_aide : MonoBehaviour {
	public GameObject objthis;
	public GameObject obj;
	public Vector3 rotate;
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	string parent;

	// Use this for initialization
	void Start () {
		objthis = this.gameObject;
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		// Caches the parent's name; that parent is the panel the click moves, so the object must
		// have a parent or Start throws.
		parent = objthis.transform.parent.name;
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
				LittleMarket_tools2.Place_objet(parent,-6.000f,-0.921f);
				// Setting move to 1 makes the handlers that check move ignore clicks until it goes
				// back to 0.
				MyProject.Common2.LittleMarket_globales2.move=1;

				StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_choix",-1.099f,-0.921f,24.0f*delta,true,false));
				obj = GameObject.Find("aide_fleched");
				LittleMarket_Helper.SetVisible(obj, false);
				obj = GameObject.Find("aide_flecheg");
				LittleMarket_Helper.SetVisible(obj, false);

				MyProject.Common2.LittleMarket_globales2.id_aide=0;
			}
		}
	}


}
