/*
 * Runs the superpower tutorial as a component that the scene controller adds and initializes.
 * Initialize creates the win/lose UI, registers static observers, shows the activate panel, places
 * a floating ball, sets the superpower button up for the local player and hides the hit button.
 * Activating a superpower swaps the panels and brings back the hit and jump buttons. Each hit by a
 * player other than the AI sets the AI on fire. The first ball landing decides the outcome: the
 * AI's side finishes with prizes and a win screen, and any other side reloads the scene. Handlers
 * are unregistered on either outcome and again in OnDestroy.
 */
using System.Collections.Generic;
using CustomAnalytics;
using PlayerAvatar;
using UnityEngine;

public class SuperpowerUsageTutorial : MonoBehaviour
{
    private SuperpowerUsageTutorialGameController tutorialController;

    private Ball tutorialBall;
    /// <summary>
    /// Instantiated from a reference object in Initialize; FinishTutorial uses it for the win
    /// screen.
    /// </summary>
    private WinLoseController winLoseController;

    public SuperpowerUsageTutorialGameController TutorialController
    {
        get => tutorialController;
        set => tutorialController = value;
    }

    public void Initialize(SuperpowerUsageTutorialGameController tutorialController)
    {
        if (!Globals.instance.tutorialFromOptionsButton)
            AnalyticsController.OnStartTutorial(TutorialType.TutorialUseSuperPower);
        TutorialController = tutorialController;
        var winLoseControllerGameObject = Instantiate(TutorialController.references.WinLoseControllerObject);
        winLoseController = winLoseControllerGameObject.GetComponent<WinLoseController>();
        // Registers before the ball is placed, so the first hit on it is caught.
        RegisterToEvents();
        ShowTutorialPanelActivateSuperpower();
        InstantiateBall();
        TutorialController.references.superpowerButtonController.Initialize(TutorialController.GetLocalPlayer());
        TutorialController.GetLocalPlayer().SuperPowerLoadingController.UpdatePowerProgress(1000);
        BlockScreenInput();
    }

    private void RegisterToEvents()
    {
        PlayerObservers.OnPlayerGroundBallHit.Register(OnPlayerFirstBallHit);
        // Ground and air-attack hits share one handler, so either kind of first hit releases the
        // ball.
        PlayerObservers.OnPlayerAirAttackBallHit.Register(OnPlayerFirstBallHit);
        PlayerObservers.OnSuperPowerActivated.Register(OnSuperPowerActivated);
        PlayerObservers.OnPlayerHitBall.Register(OnPlayerBallHit);
        GameFlowObservers.OnBallHitFloor.Register(OnBallHitGround);
    }

    private void BlockScreenInput()
    {
        // Only the hit button is hidden here; OnSuperPowerActivated shows it again along with the
        // jump button.
        TutorialController.references.hitButtonObject.SetActive(false);
    }

    private void InstantiateBall()
    {
        tutorialBall = TutorialController.BallsManager.InstantiateBall();
        tutorialBall.SetGravitationModifier(0);
        tutorialBall.SetVelocity(Vector3.zero);
        tutorialBall.gameObject.AddComponent<BallBouncing>().Initialize(TutorialController.references.ballGlow);
        tutorialBall.Transform.position = TutorialController.references.useSuperpowerBallPosition.position;
    }

    /// <summary>
    /// Ignores other balls, then restores gravity, stops the bouncing effect and fades out the
    /// use-superpower panel.
    /// </summary>
    private void OnPlayerFirstBallHit(Player player, Ball ball)
    {
        if (ball != tutorialBall)
        {
            return;
        }

        ball.SetGravitationModifier(1);
        DisableBallBouncing();
        TutorialController.references.useSuperpowerPanel.FadeOut();
    }

    private void DisableBallBouncing()
    {
        BallBouncing ballBouncing = tutorialBall.gameObject.GetComponent<BallBouncing>();
        if (ballBouncing != null)
        {
            ballBouncing.Disable();
        }
    }

    private void ShowTutorialPanelActivateSuperpower()
    {
        TutorialController.references.activateSuperpowerPanel.FadeIn();
    }

    /// <summary>
    /// Runs for any player's activation, since it does not check which player it is.
    /// </summary>
    private void OnSuperPowerActivated(Player player)
    {
        TutorialController.references.activateSuperpowerPanel.FadeOut();
        TutorialController.references.useSuperpowerPanel.FadeIn();
        TutorialController.references.hitButtonObject.SetActive(true);
        TutorialController.references.jumpButtonObject.SetActive(true);
    }

    private void OnPlayerBallHit(Player player, Ball ball)
    {
        Player aiPlayer = TutorialController.GetAIPlayer();
        // The local player's hit puts the AI in OnFireState for 100, so it cannot return the ball
        // and the powered shot decides the outcome.
        if (player != aiPlayer) aiPlayer.SetState(new OnFireState(aiPlayer, 100f));
    }

    /// <summary>
    /// Unregisters itself first, so only the first landing decides. It does not filter by ball.
    /// </summary>
    private void OnBallHitGround(Ball ball, Floor floor, Vector3 position)
    {
        GameFlowObservers.OnBallHitFloor.Unregister(OnBallHitGround);
        if (TutorialController.Court.GetCourtSide(position) == TutorialController.GetAIPlayer().CourtSide)
        {
            FinishTutorial();
        }
        else
        {
            if (!Globals.instance.tutorialFromOptionsButton) AnalyticsController.OnTutorialFailed(TutorialType.TutorialUseSuperPower);
            UnregisterEvents();
            // Reloading restarts the tutorial from scratch; the other handlers are unregistered
            // first, and OnDestroy unregisters again on scene exit.
            LoadingCanvasController.LoadScene("TutorialSuperpowerUsage");
        }
    }

    /// <summary>
    /// Stops further events, sets the scoreboard to one set point, idles both players and fades the
    /// UI. It grants prizes only when the tutorial was not opened from options, clears the
    /// showSuperPowerTutorial flag and saves, then shows the win screen with a 1:0 score.
    /// </summary>
    private void FinishTutorial()
    {
        UnregisterEvents();
        TutorialController.scoreBoard.SetLeftGameSetPoints(1);
        TutorialController.scoreBoard.SetLeftSmallPoints(0, false);
        TutorialController.GetLocalPlayer().SetState(new IdleState(TutorialController.GetLocalPlayer()));
        TutorialController.GetAIPlayer().SetState(new IdleState(TutorialController.GetAIPlayer()));
        HideAllUI();

        // Stays 0 when opened from options, so CreatePrizeDTO adds no items and nothing is
        // awarded.
        var wonMoney = 0;
        var wonExp = 0;
        if (!Globals.instance.tutorialFromOptionsButton)
        {
            wonMoney = GetWonMoney();
            wonExp = GetWonExp();
        }

        var prizeDataDTO = CreatePrizeDTO(wonMoney, wonExp);
        AwardPrizes(prizeDataDTO);
        UserPreferences.instance.playerData.showSuperPowerTutorial = false;
        UserPreferences.instance.Save();

        winLoseController.ForceDisableShowAdButton();
        winLoseController.PlayerWon(TutorialController.GetLocalPlayer(), prizeDataDTO);
        winLoseController.SetScore(1, 0);
    }

    protected int GetWonMoney()
    {
        return 500;
    }

    protected int GetWonExp()
    {
        return 150;
    }

    /// <summary>
    /// The lists are created empty and handed to the DTO; entries are added only for positive
    /// amounts. Example: 500 money and 150 XP give two items, and 0 and 0 give none.
    /// </summary>
    protected PrizeDataDTO CreatePrizeDTO(int money, int exp)
    {
        var itemPrizes = new List<PrizeTypeItem>();
        var lootBoxPrizes = new List<PrizeTypeLootBox>();
        var prizeDataDTO = new PrizeDataDTO(itemPrizes, lootBoxPrizes);

        if (money > 0)
        {
            itemPrizes.Add(new PrizeTypeItem(ItemType.MONEY, money, true,0));
        }

        if (exp > 0)
        {
            itemPrizes.Add(new PrizeTypeItem(ItemType.XP, exp,true,0));
        }

        return prizeDataDTO;
    }

    /// <summary>
    /// Only XP and MONEY items are granted, one at a time through the loot-box manager with a null
    /// skin id, and the save happens once after the loop.
    /// </summary>
    protected void AwardPrizes(PrizeDataDTO prizeDataDTO)
    {
        for (var i = 0; i < prizeDataDTO.prizesItems.Count; i++)
        {
            var itemType = prizeDataDTO.prizesItems[i].itemType;
            if (itemType == ItemType.XP || itemType == ItemType.MONEY)
            {
                int? skinId = null;
                ItemInfo itemInfo = new ItemInfo(prizeDataDTO.prizesItems[i].itemType, 0, prizeDataDTO.prizesItems[i].value, 0);
                LootBoxesManager.instance.AddPrizeToPlayer(itemInfo, ref skinId);
            }

        }

        UserPreferences.instance.Save();
    }

    private void HideAllUI()
    {
        // Tweens from 1 to 0 over 0.5 s, linear. iTween calls UICanvasGroupUpdate by name, so
        // renaming that method breaks the fade.
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 1f, "to", 0f, "delay", 0f, "onupdate", "UICanvasGroupUpdate", "time", .5f, "easetype", iTween.EaseType.linear));
    }

    private void UICanvasGroupUpdate(float value)
    {
        TutorialController.gameInterface.SetAlpha(value);
        TutorialController.screenInput.SetAlpha(value);
    }

    // Leaving the scene mid-tutorial (the pause panel's menu or restart) drops the static observers too.
    private void OnDestroy()
    {
        UnregisterEvents();
        // Listed separately because UnregisterEvents does not cover the floor handler.
        GameFlowObservers.OnBallHitFloor.Unregister(OnBallHitGround);
    }

    private void UnregisterEvents()
    {
        PlayerObservers.OnPlayerGroundBallHit.Unregister(OnPlayerFirstBallHit);
        PlayerObservers.OnPlayerAirAttackBallHit.Unregister(OnPlayerFirstBallHit);
        PlayerObservers.OnSuperPowerActivated.Unregister(OnSuperPowerActivated);
        PlayerObservers.OnPlayerHitBall.Unregister(OnPlayerBallHit);
    }
}
