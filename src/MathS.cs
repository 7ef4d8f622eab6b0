using UnityEngine;

/// <summary>
/// Linear interpolation with t clamped to 0..1, so a t that grows past 1 stops at the target.
/// </summary>
public class MathS
{
	public static float Lerp(float from, float to, float t)
	{
		t = Mathf.Clamp(t, 0f, 1f);
		return from + (to - from) * t;
	}
	
	public static Color ColorLerp(Color from, Color to, float t)
	{
		return new Color(Lerp(from.r, to.r, t), Lerp(from.g, to.g, t), Lerp(from.b, to.b, t), Lerp(from.a, to.a, t));
	}
}
