/*
 * Finds the scene camera named "Camera" in Start; Update does nothing each frame.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_popupmarket : MonoBehaviour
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
	}
}
