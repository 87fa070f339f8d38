using UnityEngine;

public class LittleMarket_retourliste : MonoBehaviour {

	public Camera m_ViewCamera;

	// Use this for initialization
	void Start () {
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {

		float delta = Time.deltaTime * 60.0f;

		if (MyProject.Common2.LittleMarket_globales2.move==1) return;

		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hitInfo;
			Ray ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (this.GetComponent<Collider>().Raycast(ray, out hitInfo, 100000000.0f))
			{
				//volet deja ferme pas besoin de refaire le mouvement
				if (MyProject.Common2.LittleMarket_globales2.liste==0) return;

				MyProject.Common2.LittleMarket_globales2.liste=0;
				StartCoroutine(LittleMarket_fade2.Fade(0.000f,1));

				// The same 1.157 offset opens and closes the panel, so a close must match an
				// earlier open.
				StartCoroutine(LittleMarket_tools2.MoveSprite_relatif("listegauche",1.157f,0.0f,24.0f*delta));
				LittleMarket_tools2.Play_sfx("pop_up_sfx");
			}
		}
	}
}
