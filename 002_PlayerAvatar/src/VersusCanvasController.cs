/*
 * Runs a versus splash canvas that survives a scene load. Initialize finds the children, starts
 * the scrolling and zooming stripe backgrounds, gives the two characters different idle and emote
 * animations, and starts the intro sound. Callers then fill in each side's skin, nickname and
 * superpower icon, may trigger emotes or a flash, and call GoToSceneInTime. When the loaded scene
 * becomes active, the intro fades, the outro plays and the Animator's Disappear trigger fires;
 * OnCanvasDisappear finally unsubscribes and destroys the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class VersusCanvasController : MonoBehaviour
{
    /// <summary>
    /// Scroll speeds are in UV widths per second; orange moves left and blue moves right.
    /// </summary>
    private float orangeStripesSpeed = 3.5f;
    private float blueStripesSpeed = 3.5f;

    private VersusCharacterController leftCharacter;
    private VersusCharacterController rightCharacter;
    private RawImage orangeStripes;
    private RawImage blueStripes;
    private Text leftNicknameText;
    private Text rightNicknameText;
    private Image leftSuperpowerIcon;
    private Image rightSuperpowerIcon;

    /// <summary>
    /// Names are drawn without replacement so the two sides differ, which means each list needs at
    /// least two entries.
    /// </summary>
    private List<string> idleAnimations;
    private List<string> emoteAnimations;

    public void Initialize()
    {
        // Keeps the canvas alive through the load it starts, so it can animate out over the new
        // scene.
        DontDestroyOnLoad(gameObject);
        // A static event subscription, removed only in OnCanvasDisappear.
        SceneManager.activeSceneChanged += OnSceneChanged;

        idleAnimations = new List<string>() { "vs_idle_a", "vs_idle_b" };
        emoteAnimations = new List<string>() { "vs_emote_c", "vs_emote_d" };

        // DefineConnections runs first because every later step uses the children it finds, and
        // animation names are assigned before the characters hook Spine and play their idles.
        DefineConnections();
        StartMovingStripes();
        ZoomOutStripes();
        SetCharacterAnimations();

        // The characters fetch their SkeletonAnimation only here, so SetSkin and the Play calls
        // must come after Initialize.
        leftCharacter.DefineConnections();
        rightCharacter.DefineConnections();

        PlayIdleAnimations();

        Singleton<AudioController>.instance.Play("snd_splashscreen_vs_in");
        Singleton<AudioController>.instance.SetClipVolume(1f, 0f, "snd_splashscreen_vs_in");
        // Background music stays low during the intro and is raised again in
        // WaitToDisappearCanvas.
        Singleton<AudioController>.instance.SetBackgroundVolume(0.1f, 0.1f);
    }

    private void SetCharacterAnimations()
    {
        // Left takes a random name, which is then removed, and right takes what remains; if left
        // gets vs_idle_b, right gets vs_idle_a.
        string leftCharacterAnimationName = idleAnimations.GetRandom();
        leftCharacter.IdleAnimationName = leftCharacterAnimationName;
        idleAnimations.Remove(leftCharacterAnimationName);

        rightCharacter.IdleAnimationName = idleAnimations[0];

        string leftCharacterEmoteAnimationName = emoteAnimations.GetRandom();
        leftCharacter.EmoteAnimationName = leftCharacterEmoteAnimationName;
        emoteAnimations.Remove(leftCharacterEmoteAnimationName);

        rightCharacter.EmoteAnimationName = emoteAnimations[0];
    }

    private void DefineConnections()
    {
        orangeStripes = transform.FindDeepChild("OrangeStripes").GetComponent<RawImage>();
        blueStripes = transform.FindDeepChild("BlueStripes").GetComponent<RawImage>();
        leftCharacter = transform.FindDeepChild("LeftSpineCharacter").GetComponent<VersusCharacterController>();
        rightCharacter = transform.FindDeepChild("RightSpineCharacter").GetComponent<VersusCharacterController>();
        leftNicknameText = transform.FindDeepChild("LeftNickname").GetComponent<Text>();
        rightNicknameText = transform.FindDeepChild("RightNickname").GetComponent<Text>();
        leftSuperpowerIcon = transform.FindDeepChild("LeftSuperpowerIcon").GetComponent<Image>();
        rightSuperpowerIcon = transform.FindDeepChild("RightSuperpowerIcon").GetComponent<Image>();
    }

    public void PlayIdleAnimations()
    {
        leftCharacter.PlayIdleAnimation();
        rightCharacter.PlayIdleAnimation();
    }

    public void PlayEmoteAnimations()
    {
        leftCharacter.PlayEmoteAnimation();
        rightCharacter.PlayEmoteAnimation();
    }

    public void GoToSceneInTime(string sceneName, float delayTime)
    {
        // The delay lets the splash play out before the asynchronous load, whose activation then
        // fires OnSceneChanged.
        StartCoroutine(WaitingToGoToScene(sceneName, delayTime));
    }

    /// <summary>
    /// Depends on Initialize having found the character, text and icon references.
    /// </summary>
    public void SetLeftCharacterData(int skinId, string name, SuperPowers.SuperPower superPowerType)
    {
        this.leftCharacter.SetSkin(skinId);
        this.leftNicknameText.text = name;
        this.leftSuperpowerIcon.sprite = Singleton<SuperPowerDataManager>.instance.GetBaseSuperPowerList(superPowerType).GetIcon();
    }

    public void SetRightCharacterData(int skinId, string name, SuperPowers.SuperPower superPowerType)
    {
        this.rightCharacter.SetSkin(skinId);
        this.rightNicknameText.text = name;
        this.rightSuperpowerIcon.sprite = Singleton<SuperPowerDataManager>.instance.GetBaseSuperPowerList(superPowerType).GetIcon();
    }

    private IEnumerator WaitingToGoToScene(string sceneName, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);

        SceneManager.LoadSceneAsync(sceneName);
    }

    private void OnSceneChanged(Scene previousScene, Scene nextScene)
    {
        // Fires once the newly loaded scene is active; the intro clip fades while the exit
        // sequence is scheduled.
        StartCoroutine(WaitToDisappearCanvas());
        Singleton<AudioController>.instance.SetClipVolume(0f, 0.5f, "snd_splashscreen_vs_in");
    }

    IEnumerator WaitToDisappearCanvas()
    {
        // The outro sound plays at 0.25 s, and at 0.5 s the background volume is restored and the
        // Animator is triggered.
        yield return new WaitForSeconds(0.25f);

        Singleton<AudioController>.instance.Play("snd_splashscreen_vs_out");

        yield return new WaitForSeconds(0.25f);
        Singleton<AudioController>.instance.SetBackgroundVolume(0.5f, 0.2f);

        GetComponent<Animator>().SetTrigger("Disappear");
    }

    public void OnCanvasDisappear()
    {
        SceneManager.activeSceneChanged -= OnSceneChanged;

        Destroy(gameObject);
    }

    private void StartMovingStripes()
    {
		StartCoroutine(MovingStripes());
	}
	
	private IEnumerator MovingStripes()
    {
        // Runs for the object's whole lifetime, one step per frame.
        while(true)
        {
            var uvRect = orangeStripes.uvRect;
            uvRect.x -= orangeStripesSpeed * Time.deltaTime;
            // Offsets wrap by one UV width, which looks identical on a repeating texture and keeps
            // the values bounded; orange wraps below -1 and blue above 1.
            if (uvRect.x < -1)
                uvRect.x += 1;
            orangeStripes.uvRect = uvRect;


            uvRect = blueStripes.uvRect;
            uvRect.x += blueStripesSpeed * Time.deltaTime;
            if (uvRect.x > 1)
                uvRect.x -= 1;
            blueStripes.uvRect = uvRect;

            yield return null;
        }
    }

    private void ZoomOutStripes()
    {
        // The stripes shrink from 1.75 to normal scale over 3 s, easing out.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1.75f, "to", 1f, "time", 3f,
            "onupdate", "ZoomingOutStripesTween",
            "easetype", iTween.EaseType.easeOutQuint
            ));
    }

    void ZoomingOutStripesTween(float value)
    {
        blueStripes.rectTransform.localScale = Vector3.one * value;
        orangeStripes.rectTransform.localScale = Vector3.one * value;
    }

    public void FlashBackgrounds()
    {
        // The flash brightness is applied at once, then eased down to black over 1 s.
        FlashBackgroundsTween(0.7f);

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0.7f, "to", 0f,
            "onupdate", "FlashBackgroundsTween",
            "time", 1f,
            "easetype", iTween.EaseType.easeOutQuad
            ));
    }

    void FlashBackgroundsTween(float flashValue)
    {
        // Maps 0 to black and 1 to white, so 0.7 gives a grey of 0.7.
        Color newColor = Color.Lerp(Color.black, Color.white, flashValue);

        Mask[] masks = GetComponentsInChildren<Mask>();

        foreach (Mask mask in masks)
        {
            // Masked children render with their masks' modified copies of the stripe material, so
            // the colour goes into each of those as well as into the rendering material below.
            mask.GetModifiedMaterial(orangeStripes.material).SetColor("_Color", newColor);
        }

        orangeStripes.materialForRendering.SetColor("_Color", newColor);
    }
}
