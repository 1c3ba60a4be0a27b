/*
 * Converts between 2D and 3D vectors: z is dropped one way and set to 0 the other.
 */
using UnityEngine;

public static class VectorExtension
{
    public static Vector2 ToVector2(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    public static Vector3 ToVector3(this Vector2 vector)
    {
        return new Vector3(vector.x, vector.y, 0f);
    }
}
