/*
 * Drags the object named "liste" up and down by the mouse's "Mouse Y" axis while the left button
 * stays over this object's collider, with local y clamped to -18.43 to 15.763. When the
 * PlayerPrefs key LittleMarket_UpdateListLimit exists, m_ylimit is recomputed once and logged. The
 * key is then deleted, so each time it is set the recomputation happens once.
 */
using UnityEngine;
using MyProject.Common2;


public class LittleMarket_scrollliste: MonoBehaviour
{
	public Camera 	m_ViewCamera;
	public GameObject obj;
	public GameObject obj2;
	public RaycastHit hitInfo;
	public Ray ray;
	public int touch;
	float m_ylimit;


	void Start()
	{
		m_ViewCamera=GameObject.Find("Camera").GetComponent<Camera>();
		obj=GameObject.Find("liste");
		touch=0;
	}

	// Update is called per frame
	void Update ()
	{

		if (PlayerPrefs.HasKey ("LittleMarket_UpdateListLimit")) {
			CalculateYLimit ();
			PlayerPrefs.DeleteKey ("LittleMarket_UpdateListLimit");
		}


		if(Input.GetMouseButton(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);

			if(GetComponent<Collider>().Raycast(ray, out hitInfo,100000000.0F))
			{
					// The first frame of a press only sets touch, so the drag uses axis deltas
					// from the next frame on. Releasing the button sets touch back to 0.
					if(touch==1)
					{
						float yd=Input.GetAxis("Mouse Y"); 
						// Dividing by 24 turns one axis unit into about 0.042 of local y.
						yd/=24.0f;

						SetScroll(yd);
					}
					else
					{
						touch=1;
					}
			}
		}
		else
		{
			touch=0;
		}
	}


	void SetScroll(float yd)
	{
		Vector3 vec=obj.transform.localPosition;
		vec.y+=yd;

		if(vec.y< -18.43f)
		{
			vec.y=-18.43f;
		}

		if(vec.y> 15.763f)
		{
			vec.y=15.763f;
		}

		obj.transform.localPosition=vec;
	}

	/// <summary>
	/// Takes the lowest local y among children of the "liste" found under this object whose
	/// Renderer is enabled, skipping child 0. It starts from 1.0, so if no such child lies lower,
	/// m_ylimit stays 1.0.
	/// </summary>
	void CalculateYLimit(){
		GameObject listGO = chocoUtils.FindInChildren (gameObject, "liste", false);
		Transform tr = listGO.transform;
		int count = tr.childCount;
		m_ylimit = 1.0f;


		for (int i = 1; i < count; i++) {
			GameObject go = tr.GetChild (i).gameObject;

			if (go.GetComponent<Renderer> ().enabled) {
				if (m_ylimit > go.transform.localPosition.y) {
					m_ylimit = go.transform.localPosition.y;
				}
			}
		}
		Debug.Log (m_ylimit + " " + tr.transform.localPosition.y);
	}

}
