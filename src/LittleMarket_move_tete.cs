/*
 * Swings its object each frame to a z rotation of 20·sin(1.8t) degrees, between -20 and 20, one
 * cycle about every 3.5 seconds.
 */
using UnityEngine;

public class LittleMarket_move_tete : MonoBehaviour
{
	public GameObject objthis;
	public Vector3 rotate;
	public int flag;

	private void Start()
	{
		this.objthis = base.gameObject;
		this.rotate = new Vector3(0f, 0f, 0f);
		this.flag = 1;
	}

	private void Update()
	{
		this.rotate.z = Mathf.Sin(Time.time * 1.8f) * 20f;
		this.objthis.transform.rotation = Quaternion.Euler(this.rotate);
	}
}
