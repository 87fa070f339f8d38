/*
 * Holding the left mouse button over this object's collider moves the object named "liste" down in
 * local y every frame, clamped to the range -18.43 to 15.763.
 */
using UnityEngine;
using MyProject.Common2;

public class LittleMarket_scroll_haut: MonoBehaviour
{
	public Camera 	m_ViewCamera;
	public GameObject obj;
	public RaycastHit hitInfo;
	public Ray ray;
	public float yd;
	
	void Start()
	{
		m_ViewCamera=GameObject.Find("Main Camera").GetComponent<Camera>();
		obj=GameObject.Find("liste");
	}


	// Update is called per frame
	void Update () 
	{

		float coef=Time.deltaTime*60.0f;

		if(Input.GetMouseButton(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			
			if(GetComponent<Collider>().Raycast(ray, out hitInfo,100000000.0F))
			{
					// The step is negative, so the list can only fall until SetScroll holds it at
					// -18.43. At 30 fps each step is -0.08.
					yd=-0.04f*coef;
					SetScroll(yd);
			}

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
}
