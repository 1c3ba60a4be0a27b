/*
 * Plays an AI serve in three steps timed by stateTimer. After a random start delay it presses the
 * hit button to toss the ball. It presses again once the ball's vertical velocity falls to a
 * threshold, then releases after a chosen hold time. The threshold is a random fraction of the
 * toss velocity, reported through an observer that is registered on entry and removed on exit.
 * After the release the AI switches to moving.
 */
using UnityEngine;

public class ServeAIState : AIStateImplementation
{
    private float stateTimer;
    private float serveStartDelay;
    private bool hitActionButtonPressed;
    private bool hitActionButtonReleased;
    private float timeToKeepPressingActionButton;
    private float timeToReleaseActionButton;
    private float hitVelocityThreshold;
    private bool ballThrownUpwards;

    public ServeAIState(PlayerAvatar.Player player) : base(player)
    {
    }

    public override void OnStateEnter()
    {
        // The start delay and hold length are rolled once here; the release moment is fixed only
        // at the second press.
        serveStartDelay = Random.Range(AIParameters.serveStartDelayMin, AIParameters.serveStartDelayMax);
        CalculateTimeToReleaseActionButton();
        PlayerAvatar.PlayerObservers.OnServeBallInitialThrowVelocityCalculated.Register(OnThrowBallInitialVelocityCalculated);
    }

    public override AIState OnStateUpdate()
    {
        Player.SetMovementInput(0);

        CheckStartDelay();
        CheckHitConditions();
        CheckToReleaseActionButton();

        // The timer advances after the checks, so on the first frame they all see 0, and a start
        // delay of 0 tosses at once.
        stateTimer += Time.deltaTime;

        return base.OnStateUpdate();
    }

    public override void OnStateExit()
    {
        PlayerAvatar.PlayerObservers.OnServeBallInitialThrowVelocityCalculated.Unregister(OnThrowBallInitialVelocityCalculated);
    }
    
    public override AIStateType StateType()
    {
        return AIStateType.Serve;
    }

    public override void CheckStateTransitConditions()
    {
        if (hitActionButtonReleased)
        {
            forceStateExit = new MoveAIState(Player);
        }
    }

    private void CheckStartDelay()
    {
        if (stateTimer >= serveStartDelay && ballThrownUpwards == false)
        {
            Player.SetButtonPressInput("HitAction");
            ballThrownUpwards = true;
        }
    }

    private void CheckHitConditions()
    {
        // Until the velocity event arrives, hitVelocityThreshold stays 0, so the hit waits for the
        // vertical velocity to reach 0.
        if (ballThrownUpwards && hitActionButtonPressed == false &&
            Player.GetIncomingBall().GetVelocity().y <= hitVelocityThreshold)
        {
            Player.SetButtonPressInput("HitAction");
            // For example, a press at stateTimer 1.2 with a hold of 0.09 releases once the timer
            // reaches 1.29.
            timeToReleaseActionButton = stateTimer + timeToKeepPressingActionButton;
            hitActionButtonPressed = true;
        }
    }

    private void CheckToReleaseActionButton()
    {
        if (hitActionButtonPressed && hitActionButtonReleased == false && stateTimer >= timeToReleaseActionButton)
        {
            Player.SetButtonReleaseInput("HitAction");
            hitActionButtonReleased = true;
        }
    }

    private void CalculateTimeToReleaseActionButton()
    {
        const float trajectoryLength = 0.15f;
        float hitProgress = GetHitProgress();
        timeToKeepPressingActionButton = (trajectoryLength * hitProgress);
    }
    
    private float GetHitProgress()
    {
        float random = Random.Range(0f, 1f);
        float chanceToHitSpecificPosition = AIParameters.serveChanceToHitSpecificPos;    
        // A roll at or below the specific-position chance picks a fixed court zone; otherwise a
        // random zone is used.
        if (random <= chanceToHitSpecificPosition)
        {
            return GetSpecificPointPosition();
        }
        else
        {
            return GetRandomHitPosition();
        }
    }

    private float GetRandomHitPosition()
    {
        const float hitProgressOffset = 0.2f;
        // Maps the random value into 0.2 to 1 when the range is 0 to 1. For example, 0.5 gives 0.2
        // + 0.5 * 0.8 = 0.6, a hold of 0.09 s.
        return hitProgressOffset + (Random.Range(AIParameters.serveMinRandomPos, AIParameters.serveMaxRandomPos) * (1 - hitProgressOffset));
    }

    private float GetSpecificPointPosition()
    {
        float specificPointChance = Random.Range(0f, 1f);
        float foreCourtChance = AIParameters.serveChanceToHitCourtBeginning;
        float halfCourtChance = foreCourtChance + AIParameters.serveChanceToHitCourtMiddle;
        float backCourtChance = halfCourtChance + AIParameters.serveChanceToHitCourtEnd;
        // Beginning, middle and end map to progress 0.2, 0.6 and 1. A roll beyond the summed
        // chances gives 0.5.
        if (specificPointChance <= foreCourtChance)
        {
            return 0.2f;
        }
        else if (specificPointChance <= halfCourtChance)
        {
            return 0.6f;
        }
        else if (specificPointChance <= backCourtChance)
        {
            return 1f;
        }

        return 0.5f;
    }

    private void OnThrowBallInitialVelocityCalculated(float initialThrowVelocity)
    {
        float trajectory = Random.Range(AIParameters.serveMinTrajectory, AIParameters.serveMaxTrajectory);
        // For example, a toss velocity of 8 and trajectory 0.5 make the AI hit when the vertical
        // velocity drops to 4.
        hitVelocityThreshold = initialThrowVelocity * trajectory;
    }
}
