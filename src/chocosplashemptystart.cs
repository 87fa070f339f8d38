using UnityEngine;

public class chocosplashemptystart : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The scene name must match a scene listed in the build settings.
        Application.LoadLevel("chocoSplash");
    }
}
