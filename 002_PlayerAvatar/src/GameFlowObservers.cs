/*
 * A static event hub for match flow. Because the fields are static, subscribers must unregister,
 * as GameController and VolleyBall do, or they stay referenced after their objects are gone.
 */
using UnityEngine;

public class GameFlowObservers
{
    /// <summary>
    /// Carries the ball, the Floor it touched and the first contact point.
    /// </summary>
    public static Observable.Subject<Ball, Floor, Vector3> OnBallHitFloor = new Observable.Subject<Ball, Floor, Vector3>();
	public static Observable.Subject OnScoreGain = new Observable.Subject();
	public static Observable.Subject OnSetFinished = new Observable.Subject();
    /// <summary>
    /// Carries match.GameSetID of the set that begins.
    /// </summary>
    public static Observable.Subject<int> OnSetBegin = new Observable.Subject<int>();
	public static Observable.Subject OnMatchFinished = new Observable.Subject();
	public static Observable.Subject OnRoundStopped = new Observable.Subject();
	public static Observable.Subject OnRoundStarted = new Observable.Subject();
	public static Observable.Subject OnSetBall = new Observable.Subject();
	public static Observable.Subject OnMatchBall = new Observable.Subject();
}
