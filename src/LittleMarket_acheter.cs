/*
 * Sets the shared flag full to 1 when the left mouse button is released over this object.
 */
using UnityEngine;

public class LittleMarket_acheter : MonoBehaviour {

	public Camera m_ViewCamera ;
	public RaycastHit hitInfo ;
	public Ray ray ;

	void Start () 
	{
		m_ViewCamera = GameObject.Find ("Camera").GetComponent<Camera>();   //récupération du componant "camera" de l'objet "Camera"
	}
	
	void  Awake (){}

	void Update () 
	{
		Debug.Log ( "Update de acheter" );
		if ( Input.GetMouseButtonUp (0) ) 
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition) ;     
			// Collider.Raycast tests only this object's own collider, so other objects in front of
			// it do not block the click.
			if ( GetComponent<Collider>().Raycast (ray, out hitInfo, 100000000) ) 
			{
				MyProject.Common2.LittleMarket_globales2.full = 1 ;
			}
		}
	}
}
