/*
 * Spawns ball prefabs from Resources, keeps a list of every live ball it created, and picks which
 * ball a given position should react to. Ball names come from a static counter that every manager
 * shares, so numbering carries on across matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallsManager
{
    private const string BALL_PREFAB = "Ball";

    private List<Ball> _balls = new List<Ball>();

    private static int _ballId = 1;

    public Ball InstantiateBall()
    {
        Ball ball = GameObject.Instantiate(Resources.Load<Ball>(BALL_PREFAB), new Vector3(-1000f, -1000f, 0f), Quaternion.identity);
        ball.gameObject.name = BALL_PREFAB + _ballId;

        _balls.Add(ball);
        _ballId++;

        return ball;
    }

    public void RemoveBall(Ball ball)
    {
        _balls.Remove(ball);
        GameObject.Destroy(ball.gameObject);
    }

    public void ClearBalls()
    {
        // Walks backwards because RemoveBall deletes from the same list while it is being
        // iterated.
        for (int i = _balls.Count - 1; i >= 0; i--)
        {
            RemoveBall(_balls[i]);
        }
    }

    /// <summary>
    /// Returns the nearest ball that is heading toward targetPosition along x. If no ball
    /// qualifies, it falls back to a ball with no horizontal speed, or null.
    /// </summary>
    public Ball GetIncomingBall(Vector3 targetPosition)
    {
        Ball incomingBall = null;
        float distance = float.MaxValue;
        
        foreach (Ball ball in _balls)
        {
            Vector3 ballPosition = ball.Transform.position;

            float directionSignBallToTarget = targetPosition.x - ballPosition.x;
            float directionSignBallVelocity = ball.GetVelocity().x;

            // Mathf.Sign returns 1 for zero, so a zero difference or zero velocity counts as
            // rightward. For example, target x = 5 and ball x = 2 with velocity x = 3 gives signs
            // 1 and 1, so that ball is a candidate.
            if (Mathf.Sign(directionSignBallToTarget) == Mathf.Sign(directionSignBallVelocity))
            {
                float ballDistance = Vector3.Distance(ballPosition, targetPosition);

                if (ballDistance < distance)
                {
                    distance = ballDistance;
                    incomingBall = ball;
                }
            }
        }

        if (incomingBall == null)
        {
            // Exact float comparison: only a horizontal velocity of exactly 0 matches. If nothing
            // matches, Find returns null.
            incomingBall = _balls.Find(x => x.GetVelocity().x == 0);
        }

        return incomingBall;
    }

    public List<Ball> GetAllBallsInScene()
    {
        // Returns the internal list itself, so callers that add or remove items change this
        // manager's state.
        return _balls;
    }
}
