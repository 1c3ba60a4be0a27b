/*
 * Projectile maths for a throw under constant gravity: the initial velocity that carries a body
 * from one point to another, passing over the net top when the net lies between them.
 */
using UnityEngine;

public class ObliqueProjectionCalculator
{
    private float gravityY;
    private float groundY;

    /// <summary>
    /// gravityY is the (negative) vertical acceleration; nothing flies below groundY.
    /// </summary>
    public ObliqueProjectionCalculator(float gravityY, float groundY)
    {
        this.gravityY = gravityY;
        this.groundY = groundY;
    }

    /// <summary>
    /// Picks the flight time of the slowest throw that reaches the target, lengthened when needed
    /// so the arc is at least as high as net.y above net.x, and returns the matching velocity.
    /// </summary>
    public Vector2 CalculateInitialVelocity(Vector3 from, Vector3 to, Vector2 net)
    {
        float g = -gravityY;
        float dx = to.x - from.x;
        // A target under the floor is met where the body reaches the floor's height.
        float dy = Mathf.Max(to.y, groundY) - from.y;
        float distance = Mathf.Sqrt(dx * dx + dy * dy);

        if (distance == 0f)
            return Vector2.zero;

        // The least initial speed that reaches a point at this distance needs T^2 = 2d / g.
        float timeSquared = 2f * distance / g;

        // Share of the way at which the body passes the net; its height there is
        // y0 + s * dy + g * T^2 * s * (1 - s) / 2.
        float s = (net.x - from.x) / dx;
        if (s > 0f && s < 1f)
        {
            float netTimeSquared = (net.y - from.y - s * dy) / (0.5f * g * s * (1f - s));
            timeSquared = Mathf.Max(timeSquared, netTimeSquared);
        }

        float time = Mathf.Sqrt(timeSquared);
        return new Vector2(dx / time, (dy + 0.5f * g * timeSquared) / time);
    }
}
