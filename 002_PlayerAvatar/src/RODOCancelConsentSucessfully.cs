/*
 * Withdraws consent when this object appears: it clears and saves RODOAccepted, notifies Globals,
 * waits one second, opens a new RODO_Info prefab and plays Hide, then destroys itself when
 * OnEndAnimation is called.
 */
using System.Collections;
using UnityEngine;

public class RODOCancelConsentSucessfully : MonoBehaviour, IOnEndAnimation, IBackAction
{
    private Animator anim;
    private UserPreferences userPreferences;

    private float waitSeconds = 1f;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        userPreferences = Singleton<UserPreferences>.instance;

        // Registered with the back manager; the empty OnBackAction makes a back action routed here
        // do nothing.
        Globals.instance.backManager.RegisterObject(this);
    }

    private void Start()
    {
        StartCoroutine(ShowRODO());
    }

    private IEnumerator ShowRODO()
    {
        userPreferences.playerData.RODOAccepted = false;
        userPreferences.Save();
        Globals.instance.OnRodoConsentWithhold();

        yield return new WaitForSeconds(waitSeconds);

        Instantiate(Resources.Load<GameObject>("RODO_Info"));
        anim.SetTrigger("Hide");
    }

    public void OnEndAnimation()
    {
        Destroy(gameObject);
    }

    public void OnBackAction()
    {
    }
}
