using MyProject.Common2;
using UnityEngine;

/// <summary>
/// Each frame, places the cash register beside the scale of the current game state, or parks it
/// off-screen at -4,-4.
/// </summary>
public class LittleMarket_caisse_market : MonoBehaviour
{
	private void Start()
	{
		LittleMarket_globales2.caisse = 0;
	}

	private void Update()
	{
		GameObject gameObject = null;
		switch (LittleMarket_globales2.caisse)
		{
		case 0:
		{
			gameObject = GameObject.Find("caisse");
			Vector3 localPosition = gameObject.transform.localPosition;
			localPosition.x = -4f;
			localPosition.y = -4f;
			gameObject.transform.localPosition = localPosition;
			gameObject.transform.parent = null;
			break;
		}
		case 1:
		{
			string text;
			// The scale numbering does not follow the state order: state 2 uses balance3 and state
			// 4 uses balance2.
			switch (LittleMarket_globales2.state_game)
			{
			case 1:
				text = "balance1";
				break;
			case 2:
				text = "balance3";
				break;
			case 3:
				text = "balance4";
				break;
			case 4:
				text = "balance2";
				break;
			default:
				text = string.Empty;
				break;
			}
			gameObject = GameObject.Find(text);
			Vector3 localPosition2 = gameObject.transform.localPosition;
			gameObject = GameObject.Find("caisse");
			localPosition2.z = -16f;
			localPosition2.x += 0.37f;
			localPosition2.y -= 0.17f;
			// Placed beside the scale in the scale's own parent, then attached to it.
			gameObject.transform.parent = GameObject.Find(text).transform.parent;
			gameObject.transform.localPosition = localPosition2;
			gameObject.transform.parent = GameObject.Find(text).transform;
			break;
		}
		}
	}
}
