/*
 * Swings its object each frame to a z rotation of 15·sin(2t) degrees, between -15 and 15, one
 * cycle every π seconds.
 */
using UnityEngine;

public class LittleMarket_move_bras : MonoBehaviour
{
	public GameObject objthis;
	public Vector3 rotate;
	public int flag;

	private void Start()
	{
		this.objthis = base.gameObject;
		this.rotate = new Vector3(0f, 0f, 0f);
		this.flag = 0;
	}

	private void Update()
	{
		this.rotate.z = Mathf.Sin(Time.time * 2f) * 15f;
		this.objthis.transform.rotation = Quaternion.Euler(this.rotate);
	}
}
