/*
 * Turns Euler angles in degrees into rotations, and the float overload rotates about the z axis
 * only.
 */
using UnityEngine;

public static class Quaternion3DExtension
{
    public static Quaternion ToQuaternion(this Vector3 rotation)
    {
        return Quaternion.Euler(rotation.x, rotation.y, rotation.z);
    }

    public static Quaternion ToQuaternion(this float rotation)
    {
        return Quaternion.Euler(0f, 0f, rotation);
    }

}
