/*
 * Returns copies of a colour, either with alpha replaced or with red, green and blue scaled by a
 * factor, and leaves the other channels untouched with no clamping.
 */
using UnityEngine;

static public class ColorExtension
{
	static public Color GetWithAlpha(this Color color, float alpha)
	{
		return new Color(color.r, color.g, color.b, alpha);
	}

	static public Color Mul(this Color color, float muplicator)
	{
		return new Color(color.r * muplicator, color.g * muplicator, color.b * muplicator, color.a);
	}
}
