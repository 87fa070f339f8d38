/*
 * Stores an integer id on its object; Start and Update do nothing.
 */
using UnityEngine;

public class LittleMarket_identificateur : MonoBehaviour
{
	public int id;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
