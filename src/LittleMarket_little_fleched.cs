/*
 * Runs the right help arrow: each click on its collider, while the arrow is visible and move is
 * not 1, advances the shared page index id_aide and swaps help bubbles. The current page is set to
 * (8, -0.921), the next slides to (-1.099, -0.921) in a coroutine, and move is set to 1 so no
 * arrow reacts until it is set back. The left arrow is shown from page 1 on; on page 3, the last,
 * this arrow hides itself, so id_aide never goes past 3 from here.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_little_fleched : MonoBehaviour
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
	}

	private void Update()
	{
		float delta = Time.deltaTime * 60f;
		if (LittleMarket_globales2.move == 1)
		{
			return;
		}
		if (!LittleMarket_tools2.isVisible(this.objthis.name))
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			this.ray = this.m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (base.GetComponent<Collider>().Raycast(this.ray, out this.hitInfo, 1E+08f))
			{
				// Incremented before the switch, so the case is the page being opened: from page
				// 0, a click makes it 1 and brings in aide2.
				LittleMarket_globales2.id_aide++;
				switch (LittleMarket_globales2.id_aide)
				{
				case 1:
					LittleMarket_tools2.Play_sfx("clic_sfx");
					LittleMarket_tools2.Place_objet("bulle_options_little_aide1", 8f, -0.921f);
					this.obj = GameObject.Find("aide_flecheg");
					LittleMarket_Helper.SetVisible(this.obj, true);
					LittleMarket_globales2.move = 1;
					base.StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_aide2", -1.099f, -0.921f, 24f * delta, true, false));
					break;
				case 2:
					LittleMarket_tools2.Play_sfx("clic_sfx");
					LittleMarket_tools2.Place_objet("bulle_options_little_aide2", 8f, -0.921f);
					this.obj = GameObject.Find("aide_flecheg");
					LittleMarket_Helper.SetVisible(this.obj, true);
					LittleMarket_globales2.move = 1;
					base.StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_aide3", -1.099f, -0.921f, 24f * delta, true, false));
					break;
				case 3:
					LittleMarket_tools2.Play_sfx("clic_sfx");
					LittleMarket_tools2.Place_objet("bulle_options_little_aide3", 8f, -0.921f);
					this.obj = GameObject.Find("aide_flecheg");
					LittleMarket_Helper.SetVisible(this.obj, true);
					this.obj = GameObject.Find("aide_fleched");
					LittleMarket_Helper.SetVisible(this.obj, false);
					LittleMarket_globales2.move = 1;
					base.StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_aide4", -1.099f, -0.921f, 24f * delta, true, false));
					break;
				}
			}
		}
	}
}
