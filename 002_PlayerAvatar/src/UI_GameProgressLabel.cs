/*
 * Shows an integer game-progress value as text on its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameProgressLabel : MonoBehaviour
{
    [SerializeField] Text progressText;

    public void SetGameProgress(int value)
    {
        progressText.text = value.ToString();        
    }
}
