/*
 * Drives one row of the language list. On Start it places the cursor band at the row of the stored
 * language and takes its own id from its object name. A tap moves the cursor to this row, sets
 * langue, refreshes the language and the page, and saves the language to PlayerPrefs.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_choix_langue : MonoBehaviour
{
	public GameObject objthis;
	public GameObject obj;
	public GameObject obj_target;
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	public Vector3 vec;
	public int id;

	private void Start()
	{
		objthis = gameObject;
		obj = GameObject.Find("bande_curseur");
		vec = objthis.transform.localPosition;
		// An object named collision_langue followed by the current langue must exist. Only its y
		// is used; x and z come from this row.
		obj_target = GameObject.Find("collision_langue" + LittleMarket_globales2.langue);
		vec.y = obj_target.transform.localPosition.y;
		obj.transform.localPosition = vec;
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		string name = objthis.name;
		// Names outside collision_langue0 to collision_langue6 leave id at its serialized value.
		if (name != null)
		{
			if (name == "collision_langue0")
			{
				id = 0;
				return;
			}
			if (name == "collision_langue1")
			{
				id = 1;
				return;
			}
			if (name == "collision_langue2")
			{
				id = 2;
				return;
			}
			if (name == "collision_langue3")
			{
				id = 3;
				return;
			}
			if (name == "collision_langue4")
			{
				id = 4;
				return;
			}
			if (name == "collision_langue5")
			{
				id = 5;
				return;
			}
			if (name == "collision_langue6")
			{
				id = 6;
			}
		}
	}

	private void Update()
	{
		if (LittleMarket_globales2.move == 1)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f))
			{
				LittleMarket_tools2.Play_sfx("clic_sfx");
				obj = GameObject.Find("bande_curseur");
				vec = objthis.transform.localPosition;
				obj.transform.localPosition = vec;
				LittleMarket_globales2.langue = id;
				LittleMarket_tools2.Change_langue();
				LittleMarket_tools2.Update_page_langues();
				// Saves myLanguage as it stands after Change_langue and Update_page_langues have
				// run.
				PlayerPrefs.SetString("mylanguage", LittleMarket_languagetreatment.myLanguage);
			}
		}
	}
}
