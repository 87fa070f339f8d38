[System.Flags]
public enum tk2dTileFlags {
	None = 0,
	/// <summary>
	/// The flags are bits 24, 25 and 26 (16777216 is 2^24), leaving the low 24 bits free.
	/// </summary>
	FlipX = 16777216,
	FlipY = 33554432,
	Rot90 = 67108864,
}
