/*
 * Toggles the pull-out menu tab when this object is tapped. State 0 slides tirette_menu_market to
 * x -0.32 and sets state 1; state 1 slides it back to 0.421 and sets 0. Taps are ignored while
 * chocoChildSecurity is visible, while move is 1, or while options is open.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_buttoneasyhard : MonoBehaviour
{
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;

	private void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
	}

	private void Update()
	{
		if (Dalberix.chocoChildSecurity.IsVisible())
		{
			return;
		}
		float delta = Time.deltaTime * 60f;
		if (LittleMarket_globales2.move == 1)
		{
			return;
		}
		if (LittleMarket_globales2.options == 1)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f))
			{
				// move is set to 1 before the slide starts, so this script and others gated on
				// move ignore taps while it stays 1.
				LittleMarket_globales2.move = 1;
				int state_tirette_menu = LittleMarket_globales2.state_tirette_menu;
				if (state_tirette_menu != 0)
				{
					if (state_tirette_menu != 1)
					{
						return;
					}
					LittleMarket_tools2.Play_sfx("clic_sfx");
					StartCoroutine(LittleMarket_tools2.MoveSpriteXY("tirette_menu_market", 0.421f, 1.074f, 8f * delta, true, false));
					LittleMarket_globales2.state_tirette_menu = 0;
				}
				else
				{
					LittleMarket_tools2.Play_sfx("clic_sfx");
					StartCoroutine(LittleMarket_tools2.MoveSpriteXY("tirette_menu_market", -0.32f, 1.074f, 8f * delta, true, false));
					LittleMarket_globales2.state_tirette_menu = 1;
				}
			}
		}
	}
}
