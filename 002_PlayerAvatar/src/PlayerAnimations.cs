/*
 * Plays the player's Spine skeleton animations on track 0 and reports when they complete. Each
 * Play method replaces what runs on track 0 and sets the state's time scale. Some also return the
 * animation name so callers can match it against later completion reports. Start subscribes to the
 * AnimationState Complete event and forwards the animation name to listeners added with
 * RegisterOnAnimationCompleted. OnMove picks forward or backward walking by court side and matches
 * playback to movement speed, and SetSkin swaps the skin by id.
 */
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;
using Spine;
using System;

public class PlayerAnimations : MonoBehaviour
{
    //  Idles
    private const string idleAnimation = "idle";
    /// <summary>
    /// PlayRandomHappyDanceAnimation and PlayRandomAngryFailAnimation pick one entry from these
    /// lists with GetRandom.
    /// </summary>
    private readonly string[] happyDance = new string[] { "happy_dance_a", "happy_dance_b", "happy_dance_c" };
    private readonly string[] angryOnFail = new string[] { "serve_fail_a", "serve_fail_b", "serve_fail_c" };

    //  Movement
    private const string moveAnimation = "walk";
    private const string moveBackwardAnimation = "walk_back";
    private const string jumpAnimation = "jump";
    private const string blockingAnimation = "block";

    //  Attack
    private const string attackAnimation = "attack";

    //  Hit
    private const string topHitAnimation = "top_hit";
    private const string bottomHitAnimation = "bottom_hit";
    private const string slideHitAniamtion = "slide";

    //  Reaction
    private const string serveIdleAnimation = "serve_idle_a";
    private const string serveOverheadThrow = "serve_overhand_1_leap";
    private const string serveOverheadHit = "serve_overhand_2_hit";
    private const string serveJumpThrow = "serve_jump_1_leap";
    private const string serveJumpPlayerJump = "serve_jump_2_jump";
    private const string serveJumpHit = "serve_jump_3_hit";
    private const string stuned = "stuned";
    private const string onFire = "burning";
    private const string victory = "endgame_victory";
    private const string lose = "endgame_lose";

    int currentSkin;

    SkeletonAnimation skeletonAnimation;
    public SkeletonAnimation SkeletonAnimation
    {
        get
        {
            return this.skeletonAnimation;
        }
    }

    System.Action<string> onAnimationCompleted;

    void Awake()
    {
        this.skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    void Start()
    {
        // This subscribes in Start, after Awake has fetched the SkeletonAnimation. Spine raises
        // Complete at the end of each loop of a looping animation as well.
        this.skeletonAnimation.AnimationState.Complete += OnAnimationCompletedCallback;
    }

    public void OnMove(float velocity, CourtSide side)
    {
        // Mirroring for the right side lets one sign test serve both sides: on the left, positive
        // velocity plays walk; on the right, negative velocity does.
        float testVelocity = side == CourtSide.Left ? velocity : -velocity;

        // Zero velocity leaves the current animation and time scale untouched.
        if (Mathf.Abs(velocity) > 0)
        {
            string animation = testVelocity > 0 ? moveAnimation : moveBackwardAnimation;

            // Start animation to fit with this speed (accordingly to level select movement animation)
            float walkingAnimationDuration = 1.4f;      // NOTE (levelSelect) : this is calculateted as 42 frames / 30fps, move animation is going to loop infinity so we choose length of animation
            float walkingAnimationVelocity = 1.33f;     // NOTE (levelSelect) : calculateted by marking position before and after walk... experimentaly sctually...
            
            // The ratio is 1.4 / 1.33 ≈ 1.053, so a speed of 2.1 gives a time scale of about 2.0.
            float testAnimationSpeed = walkingAnimationDuration / walkingAnimationVelocity;
            float animationSpeed = Mathf.Abs(velocity) / testAnimationSpeed;

            // The walk is only restarted when it changes, so the loop isn't reset on every call;
            // the time scale is still updated each call.
            if (skeletonAnimation.AnimationName != animation)
            {
                skeletonAnimation.AnimationState.SetAnimation(0, animation, loop: true);
            }

            skeletonAnimation.AnimationState.TimeScale = animationSpeed;
        }
    }

    public void PlayIdleAnimation()
    {
        PlayAnimation(idleAnimation, true);
    }

    public void OnJump()
    {
        PlayAnimation(jumpAnimation);
    }

    public string OnAttack()
    {
        PlayAnimation(attackAnimation, false, 2f);
        return attackAnimation;
    }

    /// <summary>
    /// Plays the animation once at normal speed, then queues a looping idle with a delay equal to
    /// the animation's duration. GetCurrent(0) here is the entry just set.
    /// </summary>
    public void PlayStandingAnimation(string animation)
    {
        this.skeletonAnimation.AnimationState.SetAnimation(0, animation, false);
        this.skeletonAnimation.AnimationState.TimeScale = 1;

        this.skeletonAnimation.AnimationState.AddAnimation(0, idleAnimation, true, this.skeletonAnimation.AnimationState.GetCurrent(0).Animation.Duration);
    }

    public string PlayTopHitAnimation()
    {
        PlayAnimation(topHitAnimation, false, 2f);
        return topHitAnimation;
    }

    public string PlayBottomHitAnimation()
    {
        PlayAnimation(bottomHitAnimation, false, 2f);
        return bottomHitAnimation;
    }

    public string PlaySlideHitAnimation()
    {
        PlayAnimation(slideHitAniamtion, false);
        return slideHitAniamtion;
    }

    public void PlayBlockAnimation()
    {
        PlayAnimation(blockingAnimation);
    }

    public void PlayServeIdleAnimation()
    {
        PlayAnimation(serveIdleAnimation, true);
    }

    public void PlayOverheadServeThrowAnimation()
    {
        PlayAnimation(serveOverheadThrow);
    }

    public string PlayOverheadServeHitAnimation()
    {

        PlayAnimation(serveOverheadHit, false, 1.5f);
        return serveOverheadHit;
    }

    public void PlayJumpServeThrowAnimation()
    {
        PlayAnimation(serveJumpThrow, false);
    }

    public void PlayJumpServePlayerJumpAnimation()
    {
        PlayAnimation(serveJumpPlayerJump, false);
    }

    public void PlayJumpServeHitAnimation()
    {
        PlayAnimation(serveJumpHit, false);
    }

    public void PlayStunAnimation()
    {
        PlayAnimation(stuned, true);
    }

    public void PlayOnFireAnimation()
    {
        PlayAnimation(onFire, true);
    }

    public string PlayVictoryAnimation()
    {
        PlayAnimation(victory, false);
        return victory;
    }

    /// <summary>
    /// The dance loops at normal speed until another animation replaces it.
    /// </summary>
    public void PlayRandomHappyDanceAnimation()
    {
        PlayAnimation(this.happyDance.GetRandom(), true, 1f);
    }

    /// <summary>
    /// Returns the chosen name so callers can wait for its completion report.
    /// </summary>
    public string PlayRandomAngryFailAnimation()
    {
        var animation = this.angryOnFail.GetRandom();
        this.PlayAnimation(animation, false);

        return animation;
    }

    public void PlayLoseAnimation()
    {
        PlayAnimation(lose, true);
    }

    /// <summary>
    /// SetAnimation replaces the current track 0 entry at once, and the time scale applies to the
    /// whole animation state.
    /// </summary>
    void PlayAnimation(string animationName, bool loop = false, float timeScale = 1)
    {
        this.skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop);
        this.skeletonAnimation.AnimationState.TimeScale = timeScale;
    }

    void OnAnimationCompletedCallback(TrackEntry trackEntry)
    {
        RiseOnAnimationCompleted(trackEntry.Animation.Name);
    }

    public void RegisterOnAnimationCompleted(Action<string> action)
    {
        this.onAnimationCompleted += action;
    }

    public void UnregisterOnAnimationCompleted(Action<string> action)
    {
        this.onAnimationCompleted -= action;
    }

    /// <summary>
    /// Public, so other code can raise the completion report too; it does nothing when no listener
    /// is registered.
    /// </summary>
    public void RiseOnAnimationCompleted(string aniamtionName)
    {
        if (this.onAnimationCompleted != null)
            this.onAnimationCompleted(aniamtionName);
    }

    /// <summary>
    /// This scale lasts only until the next Play call sets its own.
    /// </summary>
    public void SetAnimationScale(float scale)
    {
        this.skeletonAnimation.AnimationState.TimeScale = scale;
    }

    public string CurrentAnimation
    {
        get
        {
            return skeletonAnimation.AnimationName;
        }
    }

    /// <summary>
    /// Needs an entry on track 0; otherwise GetCurrent(0) gives no entry to read TrackTime from.
    /// </summary>
    public float CurrentAnimationTime
    {
        get
        {
            return skeletonAnimation.AnimationState.GetCurrent(0).TrackTime;
        }
    }

    public int CurrentSkin
    {
        get
        {
            return currentSkin;
        }
        protected set
        {
            currentSkin = value;
        }
    }

    /// <summary>
    /// The id is stored first, then PlayerSkinsHelper.IdToSkin turns it into the skin applied to
    /// the skeleton.
    /// </summary>
    public void SetSkin(int skinId)
    {
        CurrentSkin = skinId;
        this.skeletonAnimation.skeleton.SetSkin(PlayerSkinsHelper.IdToSkin(skinId));
    }
}
