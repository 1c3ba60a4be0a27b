/*
 * Fires the Animator's appear or disappear trigger and stores a callback that runs when the
 * matching end method is called. Each Play call replaces the earlier callback for that animation,
 * and an end call with no callback set does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdsAnimationsController : MonoBehaviour
{

    private string apearAnimationTrigger = "Apear";
    private string disapearAnimationTrigger = "Disapear";
    protected System.Action onApearAnimationEndCallback;
    protected System.Action onDisapearAnimationEndCallback;
    protected Animator animator;

    private void Awake()
    {
        // Needs an Animator on the same object; without one the Play methods fail.
        animator = GetComponent<Animator>();
    }

    public void PlayApearAnimation(System.Action callback)
    {
        onApearAnimationEndCallback = callback;
        animator.SetTrigger(apearAnimationTrigger);
    }

    public void PlayDisapearAnimation(System.Action callback)
    {
        onDisapearAnimationEndCallback = callback;
        animator.SetTrigger(disapearAnimationTrigger);
    }

    public void OnApearAnimationEnd()
    {
        if (onApearAnimationEndCallback != null)
        {
            onApearAnimationEndCallback();
        }
    }

    public void OnDisapearAnimationEnd()
    {
        if (onDisapearAnimationEndCallback != null)
        {
            onDisapearAnimationEndCallback();
        }
    }
}
