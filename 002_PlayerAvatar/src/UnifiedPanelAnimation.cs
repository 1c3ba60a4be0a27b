/*
 * Shared panel motion: a fixed offset of -30 in y, and a 0.4 s tween from 0 to 1 that sends each
 * value to PanelMotionTween on the object.
 */
using UnityEngine;

public static class UnifiedPanelAnimation
{
    public static Vector3 GetMotionValues()
    {
        return new Vector3(0f, -30f, 0f);
    }

    public static void StartMotion(GameObject gameObject)
    {
        // Stopping any running tweens first keeps them from competing with this one.
        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,
            "onupdate", "PanelMotionTween",
            "time", 0.4f,
            "easetype", iTween.EaseType.easeOutQuart
        ));
    }

    public static Vector3 CalculateMotion(Vector3 initialPosition, Vector3 finalPosition, float value)
    {
        // Linear interpolation, so a value of 0.5 lands halfway between the two positions.
        return initialPosition + (finalPosition - initialPosition) * value;
    }
}
