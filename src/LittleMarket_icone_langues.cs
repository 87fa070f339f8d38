/*
 * Runs the language button of the options screen: on start it fills the language labels with text
 * looked up by key, and each frame it watches for a click on its own collider. A click plays the
 * click sound, puts the options choice bubble at (8, -0.921), raises the shared move flag and
 * slides the language bubble to (-1.099, -0.921) in a coroutine. While move is 1, clicks are
 * ignored.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_icone_langues : MonoBehaviour
{
	public GameObject objthis;
	public GameObject obj;
	public GameObject obj_src;
	public Vector3 vec;
	public Vector3 vec_src;
	public Vector3 vec_select;
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;

	private void Start()
	{
		this.objthis = base.gameObject;
		this.m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		LittleMarket_tools2.Change_Texte_Texte("texte_choix_langue", LittleMarket_languagetreatment.GetTextWithKey("OPTIONS_LANGAGE"));
		LittleMarket_tools2.Change_Texte_Texte("texte_langue_english", LittleMarket_languagetreatment.GetTextWithKey("OPTIONS_LANGAGE_EN"));
		LittleMarket_tools2.Change_Texte_Texte("texte_langue_deutsch", LittleMarket_languagetreatment.GetTextWithKey("OPTIONS_LANGAGE_DE"));
		LittleMarket_tools2.Change_Texte_Texte("texte_langue_francais", LittleMarket_languagetreatment.GetTextWithKey("OPTIONS_LANGAGE_FR"));
		LittleMarket_tools2.Change_Texte_Texte("texte_langue_espanol", LittleMarket_languagetreatment.GetTextWithKey("OPTIONS_LANGAGE_ES"));
		LittleMarket_tools2.Change_Texte_Texte("texte_langue_nederlands", LittleMarket_languagetreatment.GetTextWithKey("OPTIONS_LANGAGE_NL"));
		LittleMarket_tools2.Change_Texte_Texte("texte_langue_portugues", LittleMarket_languagetreatment.GetTextWithKey("OPTIONS_LANGAGE_PT"));
		LittleMarket_tools2.Change_Texte_Texte("texte_langue_italiano", LittleMarket_languagetreatment.GetTextWithKey("OPTIONS_LANGAGE_IT"));
	}

	private void Update()
	{
		// Scaled by 60 so the slide speed below stays about the same per second: at 60 fps delta
		// is about 1 and the speed 24, at 30 fps about 2 and the speed 48.
		float delta = Time.deltaTime * 60f;
		if (LittleMarket_globales2.move == 1)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			this.ray = this.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			// Only a ray that hits this object's own collider within 1E+08 units counts.
			if (base.GetComponent<Collider>().Raycast(this.ray, out this.hitInfo, 1E+08f))
			{
				LittleMarket_tools2.Play_sfx("clic_sfx");
				LittleMarket_tools2.Place_objet("bulle_options_little_choix", 8f, -0.921f);
				LittleMarket_globales2.move = 1;
				base.StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_langue", -1.099f, -0.921f, 24f * delta, true, false));
			}
		}
	}
}
