using UnityEngine;

public static class Vector2Extension
{
    /// <summary>
    /// Angle of the vector from the positive x axis in degrees, -180 to 180; positive means it
    /// points upwards.
    /// </summary>
    public static float GetRotation(this Vector2 vector)
    {
        return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
    }
}
