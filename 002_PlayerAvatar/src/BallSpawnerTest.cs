/*
 * Records the ball's start position once, then each SpawnBall call moves it back, clears
 * acceleration, launches it at a random velocity and empties the hit-force bar.
 */
using UnityEngine;

public class BallSpawnerTest : MonoBehaviour
{
    public Vector2 xVelocityRange = new Vector2(-8.5f, -4.5f);
    public Vector2 yVelocityRange = new Vector2(7, 8.5f);

    private Vector3 defaultPosition; // Default position of ball


    void Start()
    {
        // Must run before SpawnBall, or the reset goes to the origin.
        defaultPosition = transform.position;
        SpawnBall();
    }

    public void SpawnBall()
    {
        // With the default ranges, x falls between -8.5 and -4.5, so launches head left.
        float xVelocity = Random.Range(xVelocityRange.x, xVelocityRange.y);
        float yVelocity = Random.Range(yVelocityRange.x, yVelocityRange.y);
        transform.position = defaultPosition; // Reset ball position
        Ball ball = GetComponent<Ball>();
        ball.SetAacceleration(Vector3.zero);
        ball.SetVelocity(new Vector3(xVelocity, yVelocity, 0));

        SpriteRenderer hitForceBar = GameObject.Find("HitForceBar").GetComponent<SpriteRenderer>();
        hitForceBar.size = new Vector2(0, hitForceBar.size.y);
    }
}
