/*
 * Positions the cash register every frame from the global caisse. With 0 it is unparented and
 * parked at (-4, -4). With 1 it is attached beside the scale that matches state_game.
 */
using MyProject.Common2;
using UnityEngine;

public class LittleMarket_caisse_market : MonoBehaviour
{
	private void Start()
	{
		LittleMarket_globales2.caisse = 0;
	}

	private void Update()
	{
		GameObject caisse;
		switch (LittleMarket_globales2.caisse)
		{
		case 0:
		{
			caisse = GameObject.Find("caisse");
			Vector3 localPosition = caisse.transform.localPosition;
			localPosition.x = -4f;
			localPosition.y = -4f;
			caisse.transform.localPosition = localPosition;
			caisse.transform.parent = null;
			break;
		}
		case 1:
		{
			string nombalance;
			// The mapping is not in order: 2 maps to balance3, 3 to balance4 and 4 to balance2.
			// Any other state gives an empty name to GameObject.Find.
			switch (LittleMarket_globales2.state_game)
			{
			case 1:
				nombalance = "balance1";
				break;
			case 2:
				nombalance = "balance3";
				break;
			case 3:
				nombalance = "balance4";
				break;
			case 4:
				nombalance = "balance2";
				break;
			default:
				nombalance = string.Empty;
				break;
			}
			GameObject balance = GameObject.Find(nombalance);
			Vector3 localPosition = balance.transform.localPosition;
			caisse = GameObject.Find("caisse");
			// The offset is 0.37 right and 0.17 down from the scale's local position, at a fixed z
			// of -16.
			localPosition.z = -16f;
			localPosition.x += 0.37f;
			localPosition.y -= 0.17f;
			// Placed beside the scale in the scale's own parent, then attached to it.
			caisse.transform.parent = balance.transform.parent;
			caisse.transform.localPosition = localPosition;
			caisse.transform.parent = balance.transform;
			break;
		}
		}
	}
}
