/*
 * A color as hue, saturation and value in floats; the hue may leave 0..1 and is wrapped only when
 * converted to RGB and in Difference.
 */
using System;
using UnityEngine;

[Serializable]
public struct HSVColor {
	public float h;
	public float s;
	public float v;

	public HSVColor(float h, float s, float v) {
		this.h = h;
		this.s = s;
		this.v = v;
	}

	public HSVColor(Color color) {
		Color.RGBToHSV(color, out h, out s, out v);
	}

	public Color RGBColor {
		get { return Color.HSVToRGB(WrapHue(h), s, v); }
	}

	public static HSVColor Lerp(HSVColor a, HSVColor b, float t) {
		t = Mathf.Clamp01(t);
		// The hue is lerped linearly without wrapping, so going from 0.9 to 0.1 passes through
		// 0.5.
		return new HSVColor(a.h + (b.h - a.h) * t, a.s + (b.s - a.s) * t, a.v + (b.v - a.v) * t);
	}

	/// <summary>
	/// Per-channel absolute differences; the hue is measured around the wheel (at most .5).
	/// </summary>
	public HSVColor Difference(HSVColor other) {
		var hue = Math.Abs(WrapHue(h) - WrapHue(other.h));
		// For example, hues 0.9 and 0.1 differ by 0.8, which is counted as 0.2.
		if (hue > 0.5f) hue = 1 - hue;
		return new HSVColor(hue, Math.Abs(s - other.s), Math.Abs(v - other.v));
	}

	static float WrapHue(float hue) {
		// Keeps only the fraction: -0.25 becomes 0.75, and 1.2 becomes 0.2.
		return hue - (float)Math.Floor(hue);
	}

	public override string ToString() {
		return "HSV(" + h + ", " + s + ", " + v + ")";
	}
}
