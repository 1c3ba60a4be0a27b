/*
 * Abstract MonoBehaviour base through which components reach the balls manager, the court and a
 * player's opponent by id.
 */
using UnityEngine;

public abstract class IGameController : MonoBehaviour
{
    public abstract BallsManager BallsManager { get; set; }
    public abstract ICourt Court { get; set; }
    public abstract PlayerAvatar.Player GetOpponent(int id);
}
