using UnityEngine;

public class chocosplashemptystart : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Application.LoadLevel("chocoSplash");
    }
}
