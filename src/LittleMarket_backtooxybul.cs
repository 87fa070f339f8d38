/*
 * Acts as a back button. A press on its collider plays the click sound. A release on the collider
 * plays the click again and loads the "oxybulmenu" scene asynchronously. It relies on
 * LittleMarket_BGM.Start having filled the static audio fields.
 */
using UnityEngine;
using LitJson;

public class LittleMarket_backtooxybul : MonoBehaviour {

	Vector3 MyScaler;
	Vector3 MyScalerTarget;
	Camera m_ViewCamera;
	float Mymultiplier;
	
	void Awake()
	{
		m_ViewCamera = GameObject.Find("Main Camera").GetComponent<Camera>() ;
	}
	
	void Update(){
		//the mouse-click detection

		RaycastHit hit;
		Ray ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
		if(Input.GetMouseButtonDown(0) &&
		   gameObject.GetComponent<Collider>().Raycast(ray,out hit,100000000f)) {
			LittleMarket_BGM.audioSource.clip = LittleMarket_BGM.soundbutton;
			LittleMarket_BGM.audioSource.Play();
		}
		
		// The release only counts while the pointer is still over the collider, so dragging off
		// before letting go loads nothing.
		if(Input.GetMouseButtonUp(0) &&
		   gameObject.GetComponent<Collider>().Raycast(ray,out hit,100000000f)) {
			  LittleMarket_BGM.audioSource.clip = LittleMarket_BGM.soundbutton;
		LittleMarket_BGM.audioSource.Play();
			Application.LoadLevelAsync("oxybulmenu");
		}

	}
}
