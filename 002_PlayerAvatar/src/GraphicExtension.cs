/*
 * Replaces a UI graphic's colour with one at the given alpha.
 */
using UnityEngine.UI;

public static class GraphicExtension
{
    public static void SetAlpha(this Graphic graphic, float alpha)
    {
        graphic.color = graphic.color.GetWithAlpha(alpha);
    }
}
