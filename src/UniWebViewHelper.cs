/*
 * Exposes Unity's current screen height and width in pixels as static properties, re-read on every
 * access.
 */
using UnityEngine;

public class UniWebViewHelper {
    public static int screenHeight {
        get {
            return Screen.height;
        }
    }

    public static int screenWidth {
        get {
            return Screen.width;
        }
    }
}
