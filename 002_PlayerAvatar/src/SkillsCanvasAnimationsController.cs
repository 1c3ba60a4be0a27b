/*
 * Handles entry and exit of the skills screen. Awake registers with the back manager, then slides
 * the scroll content up from one screen height below its placed position over 0.6 s. The back
 * action plays a click sound, destroys this screen and shows the player data panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillsCanvasAnimationsController : MonoBehaviour, IBackAction
{
    private Image backgroundImage;

    private RectTransform canvasContent;

    private Vector2 initialContentPosition;

    private void Awake()
    {
        Singleton<Globals>.instance.backManager.RegisterObject(this);

        backgroundImage = transform.FindDeepChild("Background").GetComponent<Image>();
        canvasContent = transform.FindDeepChild("ScrollList").GetComponent<RectTransform>();

        AppearCanvas();
    }

    private void AppearCanvas()
    {
        // The layout position is saved before the offset, so the tween ends exactly where the
        // content was placed.
        initialContentPosition = canvasContent.anchoredPosition;
        canvasContent.anchoredPosition += Vector2.up * (-Screen.height);

        iTween.ValueTo(gameObject, iTween.Hash
            (
                "from", canvasContent.anchoredPosition.y,
                "to", initialContentPosition.y,
                "onupdate", "AppearingCanvasTween",
                "time", 0.6f,
                "easetype", iTween.EaseType.easeOutQuint
            ));
    }

    /// <summary>
    /// Only y is driven; x keeps its current value.
    /// </summary>
    private void AppearingCanvasTween(float value)
    {
        canvasContent.anchoredPosition = new Vector2(canvasContent.anchoredPosition.x, value);
    }

    public void OnBackAction()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        // Destroy takes effect at the end of the frame, so the following line still runs.
        Destroy(gameObject);
        FindObjectOfType<UIPlayerDataPanel>().ShowPanel();
    }
}
