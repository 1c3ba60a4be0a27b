/*
 * Draws two IMGUI buttons that step the target SpriteRenderer through the backgrounds list and
 * wrap around at both ends. ExecuteInEditMode makes the buttons work in the editor as well as in
 * play mode.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ChangeBackgrounds : MonoBehaviour
{
    /// <summary>
    /// The index starts at 0, but no sprite is assigned until a button is pressed.
    /// </summary>
    private int index = 0;
    public List<Sprite> backgrounds = new List<Sprite>();

    public SpriteRenderer targetRenderer;

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 200, 50), "<-- Previous"))
        {
            ShowPrevious();
        }
        if (GUI.Button(new Rect(10, 80, 200, 50), "Next -->"))
        {
            ShowNext();
        }
    }

    void ShowNext()
    {
        index++;
        if (index >= backgrounds.Count)
        {
            index = 0;
        }
        Show();
    }

    void ShowPrevious()
    {
        index--;
        if (index < 0)
        {
            // Stepping back from the first background wraps to the last one.
            index = backgrounds.Count - 1;
        }
        Show();
    }

    void Show()
    {
        targetRenderer.sprite = backgrounds[index];
    }
}
