/*
 * Drives a ground swing at an incoming ball. On entry it may hand over to a fake attack; otherwise
 * it picks when to press the hit button and how long to hold it. The press time is a random
 * fraction of the predicted time to contact. The hold length, up to 0.2 s, comes from a target
 * zone chosen by weighted chances. Update presses and releases by elapsed state time. Once both
 * are done and the avatar is no longer in TopHit, the AI returns to idle.
 */
using System.Collections.Generic;
using PlayerAvatar;
using UnityEngine;

public class GroundAttackAIState : AIStateImplementation
{
    private float timeToBallCollision;
    private float totalStateTime;
    private float timeToHitTheBall;
    private float timeToReleaseActionButton;
    private bool actionButtonPressed;
    private bool actionButtonReleased;
    /// <summary>
    /// Both entries are TopHit, so this list is effectively a single-state check.
    /// </summary>
    private List<AvatarStateType> possibleStates = new List<AvatarStateType>()
    {
        AvatarStateType.TopHit,
        AvatarStateType.TopHit,
    };
    
    public GroundAttackAIState(Player player, float timeToBallCollision) : base(player)
    {
        this.timeToBallCollision = timeToBallCollision;
    }

    public override void OnStateEnter()
    {
        TrySuccessfulAttack();
        // When TrySuccessfulAttack has already chosen a fake attack, no timings are computed and
        // Update skips the button logic.
        if (forceStateExit == null)
        {
            CalculateTimeToHitTheBall();
            CalculateTimeToReleaseActionButton();
        }
    }

    public override void OnStateExit()
    {
    }

    public override AIState OnStateUpdate()
    {
        Player.SetMovementInput(0);
        totalStateTime += Time.deltaTime;

        if (forceStateExit == null)
        {
            CheckToPressActionButton();
            CheckToReleaseActionButton();
        }

        return base.OnStateUpdate();
    }

    public override void CheckStateTransitConditions()
    {
        if (actionButtonPressed && actionButtonReleased && possibleStates.Contains(Player.PlayerStateType) == false)
        {
            forceStateExit = new IdleAIState(Player);
        }
    }
    
    public override AIStateType StateType()
    {
        return AIStateType.GroundAttack;
    }

    private void CalculateTimeToHitTheBall()
    {
        float trajectory = Random.Range(AIParameters.groundAttackMinTrajectory,
            AIParameters.groundAttackMaxTrajectory);
        // This reduces to timeToBallCollision * trajectory. For example, contact in 0.8 s with
        // trajectory 0.75 gives a press at 0.6 s.
        timeToHitTheBall = timeToBallCollision - (timeToBallCollision * (1 - trajectory));
    }

    private void CalculateTimeToReleaseActionButton()
    {
        const float trajectoryLength = 0.2f;
        float hitProgress = GetHitProgress();
        // The hold grows with hit progress. For example, a press at 0.6 s with progress 0.5
        // releases after 0.7 s.
        timeToReleaseActionButton = timeToHitTheBall + (trajectoryLength * hitProgress);
    }

    private void CheckToPressActionButton()
    {
        // Both comparisons are strict, so the press and release happen on the first frame after
        // the planned times.
        if (actionButtonPressed == false &&
            actionButtonReleased == false &&
            totalStateTime > timeToHitTheBall)
        {
            PressActionButton();
        }
    }

    private void CheckToReleaseActionButton()
    {
        if (actionButtonPressed &&
            actionButtonReleased == false &&
            totalStateTime > timeToReleaseActionButton)
        {
            ReleaseActionButton();
        }
    }

    private void PressActionButton()
    {
        Player.SetButtonPressInput("HitAction");
        actionButtonPressed = true;
    }

    private void ReleaseActionButton()
    {
        Player.SetButtonReleaseInput("HitAction");
        actionButtonReleased = true;
    }

    /// <summary>
    /// One roll picks a band. Up to the random-zone chance gives a random zone; the next band, as
    /// wide as the opponent chance, aims relative to the opponent; the rest picks a fixed court
    /// zone. With chances of 0.3 and 0.4, a roll of 0.5 falls in the opponent band.
    /// </summary>
    private float GetHitProgress()
    {
        float random = Random.Range(0f, 1f);
        float chanceToHitRandomPos = AIParameters.groundAttackChanceToHitRandomPos;
        float chanceToHitOpponentPos = chanceToHitRandomPos + AIParameters.groundAttackChanceToHitOpponentPos;
        if (random <= chanceToHitRandomPos)
        {
            return GetRandomHitPos();
        }
        else if (random <= chanceToHitOpponentPos)
        {
            return GetOpponentBasedHitPos();
        }
        else
        {
            return GetSpecificPointPos();
        }
    }

    private float GetRandomHitPos()
    {
        return Random.Range(AIParameters.groundAttackMinRandomPos, AIParameters.groundAttackMaxRandomPos);
    }

    private float GetOpponentBasedHitPos()
    {
        var distanceComputer = new FromPlayerDistanceComputer(Player, AIParameters.groundAttackDistanceFromOpponentPos);
        return distanceComputer.GetZonePosition();
    }

    /// <summary>
    /// A second roll maps the beginning, middle and end bands to progress 0, 0.5 and 1. A roll
    /// beyond the summed chances falls back to 0.5.
    /// </summary>
    private float GetSpecificPointPos()
    {
        float specificPointChance = Random.Range(0f, 1f);
        float foreCourtChance = AIParameters.groundAttackChanceToHitCourtBeginning;
        float halfCourtChance = foreCourtChance + AIParameters.groundAttackChanceToHitCourtMiddle;
        float backCourtChance = halfCourtChance + AIParameters.groundAttackChanceToHitCourtEnd;
        if (specificPointChance <= foreCourtChance)
        {
            return 0;
        }
        else if (specificPointChance <= halfCourtChance)
        {
            return 0.5f;
        }
        else if (specificPointChance <= backCourtChance)
        {
            return 1f;
        }

        return 0.5f;
    }

    /// <summary>
    /// Against a serve, the opponent's serve level decides. Otherwise no fake is chosen until
    /// enough successful hits have been made, and then the roll is compared with the air or ground
    /// chance. A roll above the chance sets a FakeAttackAIState with the same contact time.
    /// </summary>
    private void TrySuccessfulAttack()
    {
        PlayerAI playerAI = Player.GetComponent<PlayerAI>();
        if (playerAI.opponentDidServe)
        {
            TryReboundOfServe();
        }
        else
        {
            if (playerAI.currentSuccessfulHits < playerAI.AIParameters.minimalSuccessfulHits)
                return;
            
            float reboundRoll = UnityEngine.Random.Range(0f, 1f);
            if (playerAI.opponentDidUseAirAttack && playerAI.airAttackLobbed == false)
            {
                if (reboundRoll > AIParameters.successfulReboundOfAirHitChance)
                {
                    forceStateExit = new FakeAttackAIState(Player, timeToBallCollision);
                }
            }
            else
            {
                if (reboundRoll > AIParameters.successfulReboundOfGroundHitChance)
                {
                    forceStateExit = new FakeAttackAIState(Player, timeToBallCollision);
                }
            }
        }
    }

    private void TryReboundOfServe()
    {
        float reboundRoll = UnityEngine.Random.Range(0f, 1f);
        // Levels 0, 1 and 2 use the overhead, floater and jump chances. Any other level never
        // fakes.
        switch (Player.Opponent.ServeLevel)
        {
            case 0:
                if (reboundRoll > AIParameters.overheadServeReboundChance)
                {
                    forceStateExit = new FakeAttackAIState(Player, timeToBallCollision);
                }
                break;
            case 1:
                if (reboundRoll > AIParameters.floaterServeReboundChance)
                {
                    forceStateExit = new FakeAttackAIState(Player, timeToBallCollision);
                }

                break;
            case 2:
                if (reboundRoll > AIParameters.jumpServeReboundChance)
                {
                    forceStateExit = new FakeAttackAIState(Player, timeToBallCollision);
                }

                break;
        }
    }
}
