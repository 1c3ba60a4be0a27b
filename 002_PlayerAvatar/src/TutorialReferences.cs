/*
 * Holds the scene references the tutorial stages use, grouped under inspector headers: input
 * glows, ball target points and arrows, message panels, the attack zone trigger, and the
 * superpower controls. It has no logic of its own; the fields are public so they can be assigned
 * in the Unity inspector.
 */
using UnityEngine;

public class TutorialReferences : MonoBehaviour
{
    [Header("Tutorial Essentials")]
    public UI_Glow leftArrowGlow;
    public UI_Glow rightArrowGlow;
    public UI_Glow attackButtonGlow;
    public UI_Glow jumpButtonGlow;
    public Sprite ballGlow;

    [Header("First Tutorial")]
    public Transform groundHitBallPosition;
    public TutorialArrow groundHitStaticBallArrow;
    public AIParameters tutorialBotParameters;
    public TutorialMessagePanel hitStaticBallPanel;
    public TutorialMessagePanel gainScoresPanel;

    [Header("Second Tutorial")]
    public GameObject jumpButtonObject;
    public Transform airHitBallPosition;
    public TutorialArrow airHitBallArrow;
    public TutorialMessagePanel gainScoresAttackingPanel;
    public TutorialMessagePanel hitAttackingBallPanel;
    public TutorialMessagePanel hitBallInAirPanel;
    /// <summary>
    /// Raises its Subject whenever a 2D collider enters its trigger.
    /// </summary>
    public ZoneTrigger attackZoneTrigger;

    [Header("Third Tutorial")]
    public TutorialMessagePanel serveTutorialPanel;
    public TutorialMessagePanel serveGainScorePanel;

    [Header("Superpower Usage Tutorial")]
    public CanvasPanelAnimation activateSuperpowerPanel;
    public CanvasPanelAnimation useSuperpowerPanel;
    public Transform useSuperpowerBallPosition;
    public SuperPowerButtonController superpowerButtonController;
    public MovementArrowsInput movementArrowsInput;
    public GameObject hitButtonObject;
    public GameObject WinLoseControllerObject;
}
