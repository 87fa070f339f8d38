using UnityEngine;
using chocoApple;
using TMPro;

/// <summary>
/// Declares no members, so attaching it adds no behaviour.
/// </summary>
public class chocoSplash : MonoBehaviour
{
}
