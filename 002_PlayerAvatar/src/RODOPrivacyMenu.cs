/*
 * Lets the player withdraw ad consent where RODO applies or open the privacy policy, and closes
 * through the Animator's Hide trigger. It registers with the back manager on Awake, and only
 * unregisters and destroys itself when the animation-end callback fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class RODOPrivacyMenu : MonoBehaviour, IBackAction , IOnEndAnimation{
    Animator anim;
    private Globals globals;
    private AudioController audio;
    private UserPreferences userPrefernces;

    public void Awake() 
    {
        anim = GetComponent<Animator>();
        globals = Globals.instance;
        userPrefernces = UserPreferences.instance;
        audio = AudioController.instance;
        globals.backManager.RegisterObject(this);
    }

    public void OnClickCancelConsent() 
    {
        // Outside RODO languages the click does nothing, not even a sound.
        if (!RODO.IsRODOLanguage())
        {
            return;
        }

        audio.Play("button_click");
        // Spawned without a parent, so the confirmation survives this menu's destruction.
        GameObject.Instantiate(Resources.Load<GameObject>("RODO_CancelConsent_Sucessfully"));
        anim.SetTrigger("Hide");
        
    }

    public void OnClickPrivacy()
    {
        audio.Play("button_click");
        Application.OpenURL(globals.privacyPolicyLink);
    }

    public void OnBackAction() 
    {
        audio.Play("button_click");
        anim.SetTrigger("Hide");
    }

    public void OnEndAnimation()
    {
        globals.backManager.UnregisterObject(this);
        Destroy(gameObject);
    }
}
