public enum UniWebViewOrientation {
	/// <summary>
	/// Explicit values keep stored integers meaning the same if members are reordered.
	/// </summary>
	Portrait = 0,
	LandScape = 1,
}
