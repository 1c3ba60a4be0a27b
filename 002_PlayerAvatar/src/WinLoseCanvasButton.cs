/*
 * Wraps one end-screen button. Listeners are added to its Button, Disable and Enable toggle the
 * whole object, and AppearButton activates it and pops its scale from 0 to 1 with an overshooting
 * ease.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WinLoseCanvasButton : MonoBehaviour
{
    public void SetOnButtonPressedAction(UnityAction action)
    {
        // AddListener accumulates, so passing the same action twice runs it twice per click.
        GetComponent<Button>().onClick.AddListener(action);
    }

    public void EnableButton()
    {
        gameObject.SetActive(true);
    }

    public void DisableButton()
    {
        gameObject.SetActive(false);
    }

    public void AppearButton()
    {
        EnableButton();

        AppearButtonTween(0f);

        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,
            "onupdate", "AppearButtonTween",
            "time", 0.5f,
            "easetype", iTween.EaseType.easeOutBack
        ));
    }

    public void AppearButtonTween(float value)
    {
        transform.localScale = Vector3.one * value;
    }
}
