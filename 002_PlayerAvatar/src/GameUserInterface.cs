/*
 * Wraps the game's UI root: it exposes the score board and the pause button, and fades the whole
 * canvas group through SetAlpha.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class GameUserInterface : MonoBehaviour
{
    [SerializeField]
    ScoreBoard scoreBoard;
    public ScoreBoard ScoreBoard
    {
        get { return scoreBoard; }
    }

    public GameRoomPauseButton gameRoomPauseButton;

    CanvasGroup canvasGroup;

    private void Awake()
    {
        // The CanvasGroup is cached in Awake, so SetAlpha must not run before this object has
        // awoken.
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void SetAlpha(float value)
    {
        canvasGroup.alpha = value;
    }

    public void DisablePauseButton()
    {
        // The pause button is optional; without it the call does nothing.
        if (gameRoomPauseButton != null)
            gameRoomPauseButton.DisableButton();
    }
}
