/*
 * SetEnable(true) shows the lock overlay and makes the linked button non-interactable; false hides
 * the overlay and restores interactability.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperPowerButtonLocker : MonoBehaviour
{
    public Button superPowerButton;

    private bool state;

    public void SetEnable(bool state)
    {
        this.state = state;
        superPowerButton.interactable = !state;
        gameObject.SetActive(state);
    }
}
