/*
 * Shows a title text and cross-fades it when the title changes. The first title is set at once at
 * full alpha. Later changes fade the text to 0 over 0.3 s, swap in currentTitle when iTween calls
 * ShowNewTitle, then fade back to 1. progress holds the current alpha, so a fade interrupted by a
 * new title starts from where the text is.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITitlePanel : MonoBehaviour {

    private Text textPanel;
    private float progress = 0f;
    private string currentTitle = "";

    private void Awake()
    {
        textPanel = GetComponent<Text>();
    }

    public void SetTitle(string title)
    {
        if (currentTitle == title)
        {
            return;
        }

        if(currentTitle == "")
        {
            textPanel.text = title;
            SetProgress(1f);
        }
        else
        {
            SetTitleAnimation();
        }

        // Stored after the fade starts, because ShowNewTitle reads it only when the fade-out
        // completes, so the newest title is the one shown.
        currentTitle = title;
    }

    [ContextMenu("Show Set Title Animation")]
    private void SetTitleAnimation()
    {
        iTween.Stop(gameObject);
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", progress,
            "to", 0,
            "time", 0.3f,
            "onupdate", "SetProgress",
            "oncomplete", "ShowNewTitle"
        ));
    }

    private void SetProgress(float progress)
    {
        this.progress = progress;
        textPanel.SetAlpha(progress);
    }

    private void ShowNewTitle()
    {
        textPanel.text = currentTitle;

        iTween.Stop(gameObject);
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", progress,
            "to", 1f,
            "time", 0.3f,
            "onupdate", "SetProgress"
        ));
    }
}
