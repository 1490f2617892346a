using UnityEngine;
using System.Globalization;

public static class Colorx {

	public static readonly Color transparentWhite = new Color(1f, 1f, 1f, 0f);

	/// <summary>
	/// A colour from six hex digits, "RRGGBB", with the given alpha.
	/// </summary>
	public static Color Hex (string hex, float alpha = 1f) {
		hex = hex.TrimStart('#');
		int rgb = int.Parse(hex.Substring(0, 6), NumberStyles.HexNumber);
		return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, alpha);
	}
}
