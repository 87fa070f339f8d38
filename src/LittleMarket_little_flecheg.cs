/*
 * Runs the left help arrow, the mirror of the right one: a click on its collider, while visible
 * and move is not 1, lowers id_aide and swaps bubbles back. The page being left is set to (8,
 * -0.921) and the previous one slides to (-1.099, -0.921), with move set to 1 until it is set
 * back. Going back to page 0 hides this arrow and shows the right one, so id_aide cannot go below
 * 0 through it.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_little_flecheg : MonoBehaviour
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
				// Decremented before the switch, so the case is the page being reopened: from page
				// 2, a click makes it 1, sends aide3 out and brings aide2 back.
				LittleMarket_globales2.id_aide--;
				switch (LittleMarket_globales2.id_aide)
				{
				case 0:
					LittleMarket_tools2.Play_sfx("clic_sfx");
					LittleMarket_tools2.Place_objet("bulle_options_little_aide2", 8f, -0.921f);
					this.obj = GameObject.Find("aide_flecheg");
					LittleMarket_Helper.SetVisible(this.obj, false);
					this.obj = GameObject.Find("aide_fleched");
					LittleMarket_Helper.SetVisible(this.obj, true);
					LittleMarket_globales2.move = 1;
					base.StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_aide1", -1.099f, -0.921f, 24f * delta, true, false));
					break;
				case 1:
					LittleMarket_tools2.Play_sfx("clic_sfx");
					LittleMarket_tools2.Place_objet("bulle_options_little_aide3", 8f, -0.921f);
					LittleMarket_globales2.move = 1;
					base.StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_aide2", -1.099f, -0.921f, 24f * delta, true, false));
					this.obj = GameObject.Find("aide_flecheg");
					LittleMarket_Helper.SetVisible(this.obj, true);
					break;
				case 2:
					LittleMarket_tools2.Play_sfx("clic_sfx");
					// Coming back from the last page, which hid the right arrow: it is shown again.
					LittleMarket_tools2.Place_objet("bulle_options_little_aide4", 8f, -0.921f);
					LittleMarket_globales2.move = 1;
					base.StartCoroutine(LittleMarket_tools2.MoveSpriteXY("bulle_options_little_aide3", -1.099f, -0.921f, 24f * delta, true, false));
					this.obj = GameObject.Find("aide_fleched");
					LittleMarket_Helper.SetVisible(this.obj, true);
					break;
				}
			}
		}
	}
}
