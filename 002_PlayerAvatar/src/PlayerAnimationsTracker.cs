/*
 * Each Tab press records the current animation name and time of the first PlayerAvatar.Player
 * found, and at most five entries are kept. OnGUI draws them as labels whose colour moves from
 * green toward black.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimationsTracker : MonoBehaviour
{
    private List<string> messages = new List<string>();
    private const int MAX_MESSAGES = 5;

    private GUIStyle style;

    private void Awake()
    {
        style = new GUIStyle();

        style.fontSize = 36;
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            AddEntry();
        }
    }

    private void AddEntry()
    {
        var player = FindObjectOfType<PlayerAvatar.Player>();

        messages.Add($"Animation: {player.Animator.CurrentAnimation}, Animation Time: {player.Animator.CurrentAnimationTime}");

        // Removing the oldest entry keeps at most MAX_MESSAGES in the list.
        if (messages.Count > MAX_MESSAGES)
        {
            messages.RemoveAt(0);
        }
    }

    void OnGUI()
    {
        float yPosition = 10;
        float yStep = 40;

        Color startColor = Color.green;
        Color endColor = Color.black;

        float colorLerpStep = 0f;

        foreach (string message in messages)
        {
            style.normal.textColor = Color.Lerp(startColor, endColor, colorLerpStep);
            GUI.Label(new Rect(10, yPosition, 100, 20), message, style);
            yPosition += yStep;
            // The oldest entry, drawn first, is green. Each later entry moves 0.2 toward black, so
            // the fifth reaches 0.8 and is never fully black.
            colorLerpStep += 0.2f;
        }
    }

}
