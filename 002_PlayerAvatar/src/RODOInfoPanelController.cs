/*
 * Runs the RODO consent panel as one or two steps tracked by currentAgreement. Polish devices
 * start at step 1 and need two agree presses, the first animating to the next agreement text and
 * showing 2 / 2; other languages start at step 2 with the counter at 1 / 1. Agreeing on step 2
 * saves RODOAccepted, notifies Globals and plays Disappear, after which OnEndAnimation unregisters
 * and destroys the panel. Disagreeing quits the application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RODOInfoPanelController : MonoBehaviour, IOnEndAnimation, IBackAction
{
    private int currentAgreement = 1;

    private void Awake()
    {
        Globals.instance.backManager.RegisterObject(this);

        InitializeCurrentAgreement();
        
        // The panel plays Appear one second after creation, while the main text below is set right
        // away.
        StartCoroutine(WaitToAppearPanel());
        SetMainText();
    }

    private void InitializeCurrentAgreement()
    {
        if(GameLanguage.GetSystemLanguageForDevice() != SystemLanguage.Polish)
        {
            currentAgreement = 2;
            OneAgreementCounter();
        }
    }

    private IEnumerator WaitToAppearPanel()
    {
        yield return new WaitForSeconds(1.0f);
        GetComponent<Animator>().SetTrigger("Appear");
    }

    private void SetMainText()
    {
        TransformDeepChildExtension.FindDeepChild(transform, "MainTextField").GetComponent<Text>().text = LanguageController.instance.GetRichString("RODO_InfoPanel_MainText");
    }

    public void OnAgreeButtonPressed()
    {
        AudioController.instance.Play("snd_button");

        if (currentAgreement == 1)
        {
            currentAgreement = 2;
            TransformDeepChildExtension.FindDeepChild(transform, "AgreementTextGroup").GetComponent<Animator>().SetTrigger("Next");
            ChangeAgreementCounter();
        }
        else if (currentAgreement == 2)
        {
            Singleton<UserPreferences>.instance.playerData.RODOAccepted = true;
            Singleton<UserPreferences>.instance.Save();

            Globals.instance.OnRodoAccepted();

            GetComponent<Animator>().SetTrigger("Disappear");
        }
    }

    public void OnDisagreeButtonPressed()
    {
        AudioController.instance.Play("snd_button");
        // Application.Quit is ignored in the Unity editor, so this only closes a built player.
        Application.Quit();
    }

    public void OnBackAction()
    {
    }

    public void ChangeAgreementCounter()
    {
        TransformDeepChildExtension.FindDeepChild(transform, "Counter").GetComponent<Text>().text = "2 / 2";
    }

    private void OneAgreementCounter()
    {
        TransformDeepChildExtension.FindDeepChild(transform, "Counter").GetComponent<Text>().text = "1 / 1";
    }

    public void OnEndAnimation()
    {
        // Unregisters before Destroy, undoing the registration made in Awake.
        Globals.instance.backManager.UnregisterObject(this);
        Destroy(gameObject);
    }
}
