using UnityEngine;

public class LittleMarket_retour_langues : MonoBehaviour {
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

		if (Input.GetMouseButtonDown(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (this.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000.0f))
			{
				LittleMarket_tools2.Play_sfx("clic_sfx");
				// The language panel moves out upward at y 8; the choice is saved first, as the save clears move.
				LittleMarket_tools2.Place_objet("bulle_options_little_langue",-1.099f,8.000f);
				LittleMarket_savefile.Save();
				MyProject.Common2.LittleMarket_globales2.move=1;

				StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_choix",-1.099f,-0.921f,24.0f*delta,true,false));
			}
		}
	}


}
