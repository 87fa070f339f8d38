/// <summary>
/// Easing used by the stalls, the change and the music fade. The curve itself lives in
/// Dalberix.chocoTween, so both ease the same way.
/// </summary>
public static class LittleMarket_Tween
{
	/// <summary>
	/// Sine ease-out: b at t 0, b plus c at t equal to d, fast at the start and slow at the end.
	/// </summary>
	public static float SineEaseOut(float t, float b, float c, float d)
	{
		return Dalberix.chocoTween.SineEaseOut(t, b, c, d);
	}
}
