using UnityEngine;

/// <summary>
/// Orientation setting for the web view when it is open.
/// </summary>
public enum UniWebViewOrientation {

	/// Display web view in portrait mode
	Portrait=0,
	/// Display web view in landscape mode
	LandScape=1,
}
