/*
 * Pins the object to the middle of the left screen edge, converting that screen point through the
 * camera named "Main Camera" every frame.
 */
using UnityEngine;

public class LittleMarket_adaptW : MonoBehaviour 
{

	Camera m_ViewCamera;

	void ResetPosition()	
	{
		
		Vector3 extremePosition = new Vector3(0, Screen.height/2,0 );
		Vector3 newPosition = m_ViewCamera.ScreenToWorldPoint(extremePosition);
		// Keeps the object's own depth.
		newPosition.z = gameObject.transform.position.z;
		
		gameObject.transform.position = newPosition;
	}
	
	void Awake()
	{
		m_ViewCamera = GameObject.Find("Main Camera").GetComponent<Camera>() ;
		ResetPosition();
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		ResetPosition();
		
	}
}
