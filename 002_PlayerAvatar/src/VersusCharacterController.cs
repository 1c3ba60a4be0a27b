/*
 * Drives one Spine character on the versus screen: the idle loops on track 0, an emote replaces it
 * once, and Spine's Complete event switches back to the idle.
 */
using Spine.Unity;
using UnityEngine;

public class VersusCharacterController : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;
    private string idleAnimationName;
    private string emoteAnimationName;
    private bool playingEmoteAnimation;

    public string IdleAnimationName
    {
        get
        {
            return idleAnimationName;
        }
        set
        {
            idleAnimationName = value;
        }
    }

    public string EmoteAnimationName
    {
        get
        {
            return emoteAnimationName;
        }
        set
        {
            emoteAnimationName = value;
        }
    }

    public void DefineConnections()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        // Each call adds another handler, so this runs once. Complete also fires at the end of
        // every idle loop, which restarts the idle.
        skeletonAnimation.AnimationState.Complete += OnEmoteAnimationEnd;
    }

    public void SetSkin(int skinId)
    {
        // The skin name comes from PlayerSkinsHelper, so id 12 selects skin012.
        skeletonAnimation.skeleton.SetSkin(PlayerSkinsHelper.IdToSkin(skinId));
    }

    public void PlayIdleAnimation()
    {
        skeletonAnimation.AnimationState.SetAnimation(0, IdleAnimationName, true);
    }

    public void PlayEmoteAnimation()
    {
        // Not looped, so its Complete event hands control back to the idle.
        skeletonAnimation.AnimationState.SetAnimation(0, EmoteAnimationName, false);
    }

    void OnEmoteAnimationEnd(Spine.TrackEntry trackEntry)
    {
        PlayIdleAnimation();
    }
}
