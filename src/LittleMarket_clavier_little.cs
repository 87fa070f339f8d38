/*
 * Player name field. Start prepares the stalls, loads the save and shows the stored name. A tap
 * opens the touch keyboard prefilled with the name. While the keyboard is active, each frame
 * copies its text, cut to 10 characters, into name_player and the label.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_clavier_little : MonoBehaviour
{
	public GameObject objthis;
	public GameObject obj;
	public Vector3 rotate;
	public Camera m_ViewCamera;
	public RaycastHit hitInfo;
	public Ray ray;
	public string playerName;
	public TouchScreenKeyboard clavier;

	private void Start()
	{
		objthis = gameObject;
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		// Load runs before Update_Texte so that the label shows the loaded name.
		LittleMarket_tools2.Init_etals_depart();
		LittleMarket_savefile.Load();
		Update_Texte();
	}

	private void Update()
	{
		if (LittleMarket_globales2.move == 1)
		{
			return;
		}
		// The null check keeps a second keyboard from opening while one is held.
		if (Input.GetMouseButtonDown(0) && clavier == null)
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f))
			{
				clavier = TouchScreenKeyboard.Open(LittleMarket_globales2.name_player, TouchScreenKeyboardType.Default, false, false, false, false, string.Empty);
			}
		}
		if (clavier != null)
		{
			gere_clavier();
		}
	}

	private void Update_Texte()
	{
		GameObject objt = GameObject.Find("texte_name_little");
		objt.GetComponent<tk2dTextMesh>().text = LittleMarket_globales2.name_player;
		objt.GetComponent<tk2dTextMesh>().Commit();
	}

	private void gere_clavier()
	{
		if (clavier != null)
		{
			if (clavier.active)
			{
				LittleMarket_globales2.name_player = clavier.text;
				// For example, a 12-character entry "ABCDEFGHIJKL" is stored as "ABCDEFGHIJ". The
				// keyboard text is trimmed as well, so further typing starts from the cut text.
				if (LittleMarket_globales2.name_player.Length > 10)
				{
					LittleMarket_globales2.name_player = LittleMarket_globales2.name_player.Substring(0, 10);
				}
				Update_Texte();
				if (clavier.text.Length > 10)
				{
					clavier.text = clavier.text.Substring(0, 10);
				}
			}
			// The keyboard is released on cancel, on done or once it is hidden, so a new tap can
			// open another one. The last text copied while it was active is kept, even on cancel.
			if (clavier.wasCanceled)
			{
				clavier = null;
				return;
			}
			if (clavier.done)
			{
				clavier = null;
				return;
			}
			if (!TouchScreenKeyboard.visible)
			{
				clavier = null;
				return;
			}
		}
	}
}
