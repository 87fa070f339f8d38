using UnityEngine;

/// <summary>
/// Spins the button at 2 degrees per 60 fps frame, about 120 degrees per second at any frame rate.
/// </summary>
public class LittleMarket_rotate_bouton_market : MonoBehaviour {
	public GameObject objthis;
	public Vector3 rotate;
	// Use this for initialization
	void Start () {
		objthis = this.gameObject;
		rotate = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		Quaternion q;
		float frametime = Time.deltaTime * 60.0f;
		rotate.z -= 2.0f*frametime;
		q = Quaternion.Euler(rotate);
		objthis.transform.localRotation = q;
	}
}
