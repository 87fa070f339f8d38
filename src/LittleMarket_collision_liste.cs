/*
 * Shopping-list entry. On mouse release over it, walks the linked list str from premiere to the
 * first entry with id of 0 or more whose sub_name matches this object's name, then plays that
 * item's sound. For items that are not unit items, pick queues the weight announcement for after
 * that sound. Nothing runs when Mode_Game is 0 or while audio_Sounds is playing.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_collision_liste : MonoBehaviour
{
	public Camera m_ViewCamera;
	public int pick;
	public RaycastHit hitInfo;
	public Ray ray;
	public GameObject objthis;
	public string name;
	public long poids;

	private void Start()
	{
		m_ViewCamera = GameObject.Find("Camera").GetComponent<Camera>();
		pick = 0;
		objthis = gameObject;
		name = objthis.name;
	}

	private void Update()
	{
		int pointer = LittleMarket_globales2.premiere;
		int trouve = 0;
		if (LittleMarket_globales2.Mode_Game == 0)
		{
			return;
		}
		if (LittleMarket_globales2.audio_Sounds.isPlaying)
		{
			return;
		}
		// Because of the isPlaying return above, this runs on the first frame after the item sound
		// stops.
		if (pick == 1)
		{
			if (LittleMarket_globales2.audio_Sounds.isPlaying)
			{
				return;
			}
			LittleMarket_tools2.Play_poids(poids);
			pick = 0;
			return;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ray = m_ViewCamera.ScreenPointToRay(Input.mousePosition);
			if (GetComponent<Collider>().Raycast(ray, out hitInfo, 1E+08f))
			{
				while (true)
				{
					// Follows apres until it goes below zero; a list without a match leaves trouve
					// at 0 and nothing plays.
					if (LittleMarket_globales2.str[pointer].id >= 0 && LittleMarket_globales2.str[pointer].sub_name == name)
					{
						trouve = 1;
						break;
					}
					pointer = LittleMarket_globales2.str[pointer].apres;
					if (pointer < 0)
					{
						break;
					}
				}
				if (trouve == 0)
				{
					return;
				}
				// The weight is combined into grams, so 1 kg and 250 g give 1250.
				poids = LittleMarket_globales2.str[pointer].poidskilos * 1000L;
				poids += LittleMarket_globales2.str[pointer].poidsgrammes;
				if (!LittleMarket_globales2.str[pointer].unite)
				{
					pick = 1;
				}
				LittleMarket_tools2.Play_marchandise_id(LittleMarket_globales2.str[pointer].id);
			}
		}
	}
}
