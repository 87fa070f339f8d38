/*
 * Empty MonoBehaviour in the global namespace that declares no members.
 */
using UnityEngine;
using Dalberix;

public class chocoInapp_Test : MonoBehaviour {
}
