/*
 * Shows a full-screen ad overlay that outlives scene loads. SetAdJson starts three sprite
 * downloads: the center image and the released and pressed close-button sprites. Each response is
 * matched back by address, and the ad appears once all three have arrived while the menu scene is
 * active, checked after every download and on every scene load. The end of the appear animation
 * sets isActive, which gates every input; closing plays the disappear animation, whose end
 * destroys the object. If the menu loads before the sprites arrive, a timeout removes the ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FullScreenAd : MonoBehaviour, LittleRequester.ILittleReceiver {

    //Values
    private int canvasOrder = 2000;

    //String values
    private string sceneNameToApear = "MainMenu";
    private string closeButtonName = "FullScreenAdCloseButton";
    private string centerImageName = "FullScreenAdImage";
    private string backgroundName = "Background";

    //Float addons
    private float endScaleModifier = 0.9f;
    /// <summary>
    /// Seconds to wait after the menu scene loads without all sprites before the ad removes itself.
    /// </summary>
    private float maxTimeToDestroyAd = 60.0f;
    private AdJson jsonForAd;
    private Sprite CenterImageSprite;
    private Sprite PressedButtonSprite;
    private Sprite ReleasedButtonSprite;
    private Canvas mainAdCanvas;
    private Button closeButton; 
    private Button centerImageButton;
    private Button backgroundButton;
    private Image closeButtonImage;
    private Image centerImage;
    private GameObject closeButtonObject;
    private GameObject centerImageObject;
    private AdsAnimationsController animationsController; 
    /// <summary>
    /// True only from the end of the appear animation until a close or click; all input handlers
    /// ignore input while it is false.
    /// </summary>
    private bool isActive;

    private void Awake()
    {
        // Kept alive across loads because showing waits for the menu scene and is triggered from
        // sceneLoaded.
        DontDestroyOnLoad(gameObject);
        DefineConnections();
        InitializeCanvasState();
        InitializePressButtonsActions();

    }

    private void Update()
    {
        // Escape, which is also the Android back button, closes the ad through the same isActive
        // check.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseButtonClicked();
        }
    }

    public void SetAdJson(AdJson adJson)
    {
        jsonForAd = adJson;
        // Responses are matched against jsonForAd's addresses, so it must stay the same until all
        // three arrive.
        DownloadAdImages();
    }

    protected void DefineConnections()
    {
        mainAdCanvas = GetComponent<Canvas>();
        // Children are looked up by name, so the prefab's object names must match these fields.
        centerImageObject = transform.FindDeepChild(centerImageName).gameObject;
        closeButtonObject = transform.FindDeepChild(closeButtonName).gameObject;
        closeButton = closeButtonObject.GetComponent<Button>();
        closeButtonImage = closeButton.GetComponent<Image>();
        centerImage = centerImageObject.GetComponent<Image>();
        centerImageButton = centerImageObject.GetComponent<Button>();
        backgroundButton = gameObject.GetComponentFromNamedChild<Button>(backgroundName);
        animationsController = GetComponent<AdsAnimationsController>();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    protected void InitializeCanvasState()
    {
        mainAdCanvas.sortingOrder = canvasOrder;
        mainAdCanvas.enabled = false;
    }

    protected void InitializePressButtonsActions()
    {
        closeButton.onClick.AddListener(OnCloseButtonClicked);
        centerImageButton.onClick.AddListener(OnAdClicked);
        backgroundButton.onClick.AddListener(OnCloseButtonClicked);
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Scene loads are the second trigger for showing, since downloads may finish while another
        // scene is active.
        if(CanAdBeShow())
        {
            ShowCurrentAd();
            return;
        }

        if(IsRoomToShowButSpritesNotLoaded())
        {
            // One timer is started per menu load that happens with sprites still missing.
            StartCoroutine(WaitingToDestroyAd());
        }
    }

    protected bool IsRoomToShowButSpritesNotLoaded()
    {
        return SceneManager.GetActiveScene().name == sceneNameToApear && !AreAllSpritesDownloaded();
    }

    protected IEnumerator WaitingToDestroyAd()
    {
        yield return new WaitForSeconds(maxTimeToDestroyAd);
        // Destroyed only if the ad never became visible and at least one sprite is still missing;
        // a ready or showing ad is kept.
        if(!isActive && !AreAllSpritesDownloaded())
        {
            Destroy(gameObject);
        }
    }

    protected void DownloadAdImages()
    {
        // The three requests can complete in any order; each completion re-checks whether the ad
        // can show.
        DownloadCenterImage();
        DownloadPressedButtonImage();
        DownloadReleasedButtonImage();
    }

    protected void DownloadCenterImage()
    {
        LittleRequester.LittleRequest request = new LittleRequester.LittleRequest()
        {
            sender = this,
            address = jsonForAd.AdImagePath,
        
        };
        Singleton<LittleRequester.LittleHttpNetworkRequester>.instance.DownloadSprite(request);
    }

    protected void DownloadPressedButtonImage()
    {
        LittleRequester.LittleRequest request = new LittleRequester.LittleRequest()
        {
            sender = this,
            address = jsonForAd.ButtonPressed
        };
        Singleton<LittleRequester.LittleHttpNetworkRequester>.instance.DownloadSprite(request);
    }

    protected void DownloadReleasedButtonImage()
    {
        LittleRequester.LittleRequest request = new LittleRequester.LittleRequest()
        {
            sender = this,
            address = jsonForAd.ButtonReleased
        };
        Singleton<LittleRequester.LittleHttpNetworkRequester>.instance.DownloadSprite(request);
    }

    public void OnMessageReceived(LittleRequester.LittleResponse response)
    {
        // Routed by comparing the address with each JSON address in turn; a response matching none
        // is ignored.
        if (response.address == jsonForAd.AdImagePath)
        {
            OnCenterSpriteReceived(response);
            return;
        }

        if(response.address == jsonForAd.ButtonReleased)
        {
            OnReleaseButtonSpriteReceived(response);
            return;
        }

        if(response.address == jsonForAd.ButtonPressed)
        {
            OnPressedButtonSpriteReceived(response);
            return;
        }
    }

    protected void OnCenterSpriteReceived(LittleRequester.LittleResponse response)
    {
        // A failed or empty download leaves this sprite null, so the ad never reaches the show
        // condition.
        if(IsSpriteResponseValid(response))
        {
            CenterImageSprite = response.sprite;
            centerImage.sprite = CenterImageSprite;
            centerImage.SetNativeSize();
        }

        CheckForAdFinalization();
    }

    protected void OnReleaseButtonSpriteReceived(LittleRequester.LittleResponse response)
    {
        if(IsSpriteResponseValid(response))
        {
            ReleasedButtonSprite = response.sprite;
            closeButtonImage.sprite = ReleasedButtonSprite;
            closeButtonImage.SetNativeSize();
        }
        CheckForAdFinalization();
    }

    protected void OnPressedButtonSpriteReceived(LittleRequester.LittleResponse response)
    {
        if(IsSpriteResponseValid(response))
        {
            PressedButtonSprite = response.sprite;
            // SpriteState is a struct, so it is copied, changed and assigned back for the change
            // to apply.
            SpriteState spriteState = closeButton.spriteState;
            spriteState.pressedSprite = PressedButtonSprite;
            closeButton.spriteState = spriteState;
            closeButtonImage.SetNativeSize();
        }

        CheckForAdFinalization();
    }

    protected bool IsSpriteResponseValid(LittleRequester.LittleResponse response)
    {
        return response.result && response.sprite != null;
    }

    protected void CheckForAdFinalization()
    {
        if(CanAdBeShow())
        {
            ShowCurrentAd();
        }
    }

    protected bool CanAdBeShow()
    {
        return SceneManager.GetActiveScene().name == sceneNameToApear && AreAllSpritesDownloaded();
    }

    protected void ShowCurrentAd()
    {
        SetEndAdScales();
        animationsController.PlayApearAnimation(ApearingAnimationEnd);
    }

    protected bool AreAllSpritesDownloaded()
    {
        return CenterImageSprite != null && PressedButtonSprite != null && ReleasedButtonSprite != null;
    }

    protected void SetEndAdScales()
    {
        SetCenterImageEndScale();
        SetCloseButtonEndScale();
    }
    
    protected void SetCenterImageEndScale()
    {
        Rect imageRect = CenterImageSprite.textureRect;
        // Fits the sprite inside the camera: for a 1920x1080 screen and an 800x600 sprite,
        // min(2.4, 1.8) is 1.8, and 1.8 times 0.9 gives 1.62.
        float scaleValue = Mathf.Min(Camera.main.pixelWidth / imageRect.width, Camera.main.pixelHeight/ imageRect.height);
        Vector3 endScale = new Vector3(scaleValue, scaleValue, 1) * endScaleModifier;
        RectTransform rectTransorm = centerImageObject.GetComponent<RectTransform>();
        rectTransorm.localScale = endScale;
    }

    private void SetCloseButtonEndScale()
    {
        // Inverts the button's world scale: a lossy scale of (2,2) gives a local scale of
        // (0.5,0.5); only an all-zero lossy scale falls back to one.
        Vector2 buttonsParentScale = closeButton.transform.lossyScale != Vector3.zero ? closeButton.transform.lossyScale : Vector3.one;
        Vector2 endScale = new Vector2(1/ buttonsParentScale.x, 1/ buttonsParentScale.y);
        closeButton.transform.localScale = endScale;
    }

    protected void ApearingAnimationEnd()
    {
        // From here on, close, background, Escape and ad clicks are accepted.
        isActive = true;
    }

    protected void DisapearingAnimationEnd()
    {
        Destroy(gameObject);
    }

    protected void OnCloseButtonClicked()
    {
        if(!isActive)
        {
            return;
        }

        DisapearPanel();
    }

    protected void OnAdClicked()
    {
        if (!isActive)
        {
            return;
        }

        // Saved before the link opens so the ad manager skips this ad later; nothing is saved if
        // no WatchedAdsSerializer exists.
        SaveCurrentAdAsWatched();
        Application.OpenURL(jsonForAd.AdUrl);
        DisapearPanel();
    }

    protected void SaveCurrentAdAsWatched()
    {
        WatchedAdsSerializer watchedAdsSerializer = FindObjectOfType<WatchedAdsSerializer>();
        if(watchedAdsSerializer != null)
        {
            watchedAdsSerializer.AddSeenAd(jsonForAd.AdName);
        }
    }

    protected void DisapearPanel()
    {
        animationsController.PlayDisapearAnimation(DisapearingAnimationEnd);
        // Cleared at once so taps during the disappear animation are ignored and the destroy
        // callback is requested only once.
        isActive = false;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
