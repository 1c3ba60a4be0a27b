/*
 * Makes an AI player trigger its superpower a random delay after its superpower meter fills,
 * counting time only while a round runs. LinkPlayer must run before a fill event arrives, because
 * the handler reads this player's PlayerAI parameters. A fill event arms the timer with a delay
 * between the configured bounds. Update checks the timer before advancing it. Once the timer
 * passes the delay during an active round, it is reset and the activation request is raised.
 */
using PlayerAvatar;
using UnityEngine;

public class AISuperpowerUsage : MonoBehaviour
{
    private Player player;
    private PlayerAI playerAI;
    /// <summary>
    /// NaN makes timer &gt;= delay false, so nothing fires until a fill event sets a delay.
    /// </summary>
    private float superpowerUseDelay = float.NaN;
    private float timer;
    private bool timerStarted;
    private bool roundActive;
    
    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so a component disabled and enabled
        // again listens again.
        PlayerObservers.OnPlayerSuperPowerFilled.Register(OnSuperPowerFilled);
        GameFlowObservers.OnRoundStarted.Register(OnRoundStarted);
        GameFlowObservers.OnRoundStopped.Register(OnRoundStopped);
    }

    public void LinkPlayer(Player player)
    {
        this.player = player;
        playerAI = player.GetComponent<PlayerAI>();
    }

    private void Update()
    {
        CheckForSuperpowerUsageConditions();
        UpdateTimer();
    }

    private void OnDisable()
    {
        PlayerObservers.OnPlayerSuperPowerFilled.Unregister(OnSuperPowerFilled);
        GameFlowObservers.OnRoundStarted.Unregister(OnRoundStarted);
        GameFlowObservers.OnRoundStopped.Unregister(OnRoundStopped);
    }

    private void OnSuperPowerFilled(Player player)
    {
        // Fill events for other players are ignored, and so is this player's fill when the
        // parameters turn superpower use off.
        if (this.player == player && playerAI.AIParameters.useSuperpower)
        {
            SetTimeToUseSuperpower();
        }
    }

    private void SetTimeToUseSuperpower()
    {
        timerStarted = true;
        superpowerUseDelay = UnityEngine.Random.Range(playerAI.AIParameters.superpowerUseMinDelay,
            playerAI.AIParameters.superpowerUseMaxDelay);
    }

    private void UpdateTimer()
    {
        if (timerStarted && roundActive)
        {
            // Stopping a round pauses the count without resetting it, so the wait resumes in the
            // next round.
            timer += Time.deltaTime;
        }
    }
    
    private void CheckForSuperpowerUsageConditions()
    {
        if (timer >= superpowerUseDelay && roundActive)
        {
            timerStarted = false;
            timer = 0;
            // Back to NaN, so the request is raised once per fill.
            superpowerUseDelay = float.NaN;
            PlayerObservers.SuperPowerActivateRequest.Rise(player);
        }
    }

    private void OnRoundStarted()
    {
        roundActive = true;
    }

    private void OnRoundStopped()
    {
        roundActive = false;
    }
}
