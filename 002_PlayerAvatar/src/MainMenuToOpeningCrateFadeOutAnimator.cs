/*
 * Fades a full-screen image from clear to opaque, then loads the OpeningLootBoxes scene. Alpha
 * rises by 5 times the fixed time step on each physics step; with a 0.02 step that is 0.1 per
 * step, so the fade takes about ten steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuToOpeningCrateFadeOutAnimator : MonoBehaviour
{
    public Image image;

    void Awake()
    {
        ChangeImageAlpha(0f);
        StartCoroutine(Fading());
    }

    IEnumerator Fading()
    {
        while(image.color.a < 1)
        {
            ChangeImageAlpha(image.color.a + 5 * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
        }

        SceneManager.LoadScene("OpeningLootBoxes");
    }

    private void ChangeImageAlpha(float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
