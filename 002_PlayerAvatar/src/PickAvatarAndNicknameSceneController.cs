/*
 * Drives the nickname setup screen. Start removes the preview logo, caches scene objects and
 * singletons, and fills the input with the saved name or a localized default. Clicking the field
 * clears acceptance and hides the message box. Finishing input uppercases and validates the text,
 * then either accepts it or shows the validator's message with an animation. The ready button
 * revalidates when needed, then saves the name and loads the tutorial or the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickAvatarAndNicknameSceneController : MonoBehaviour
{
    private string defaultNameSection = "defaultName";
    UserPreferences userPreferences;
    LanguageController languageController;
    Globals globals;

    public Animator pickAvatarAnimator;

    private ValidateNickname nicknameValidation;

    private Text nicknameMessageBoxText;
    private Image blockInputPanel;
    private InputField nicknameInputField;

    private string inputNickname;

    private bool isFirstRun;

    /// <summary>
    /// True if player pick avatar and enter nickeame and click ready button.
    /// </summary>
    private bool playerNicknameAccepted;

    /// <summary>
    /// True if user make any change in avatar or nickname section.
    /// Change: picked another avatar image. Entered new nickname accepted.
    /// </summary>
    private bool isAnyChange;

    /// <summary>
    /// Recived response from HTTP request.
    /// </summary>
    private HttpResponse responseRecived;

    // Use this for initialization
    void Start()
    {
        LogoDestroy();
        // Must run before SetUserNameToInputField, which reads the nicknameInputField and
        // userPreferences assigned here.
        DefineConnections();
        SetUserNameToInputField();
        globals.returnedFromChangeNameScene = true;

        Singleton<AudioController>.instance.PlayBackgroundsMusicsInLoop();
    }

    protected void SetUserNameToInputField()
    {
        // A stored name is shown as is. An empty one falls back to the localized text under the
        // defaultName section.
        if (this.userPreferences.playerData.playerName != "")
        {
            this.nicknameInputField.text = this.userPreferences.playerData.playerName;
        }
        else
        {
            SetDefaultUserNameToInputField();
        }
    }

    protected void SetDefaultUserNameToInputField()
    {
        var defaultNickname = Singleton<LanguageController>.instance.GetStringWithNewLinesAndSpaces(defaultNameSection);
        this.nicknameInputField.text = defaultNickname;
    }

    /// <summary>
    /// Defines connections to another scripts, objects, components
    /// Connects touch events to scripts functions
    /// </summary>
    private void DefineConnections()
    {
        this.nicknameInputField = GameObject.Find("NicknameInputField").GetComponent<InputField>();

        this.userPreferences = Singleton<UserPreferences>.instance;
        this.globals = Singleton<Globals>.instance;
        this.languageController = Singleton<LanguageController>.instance;

        this.nicknameValidation = this.GetComponent<ValidateNickname>();

        this.nicknameMessageBoxText = GameObject.Find("NicknameMessageBoxText").GetComponent<Text>();
        this.blockInputPanel = GameObject.Find("BlockInputPanel").GetComponent<Image>();
    }

    //Delete Logo Image in Canvas, it's for scene preview
    private void LogoDestroy()
    {
        var imageComponents = this.gameObject.GetComponentsInChildren<Image>();
        foreach (var component in imageComponents)
        {
            if (component.name == "Logo")
            {
                // Removes only the first Image component named Logo, not its GameObject.
                Destroy(component);
                break;
            }
        }
    }

    public void OnInputFieldPointerClick()
    {
        // Any click on the field withdraws an earlier acceptance, so the next ready click
        // validates the text again.
        this.isAnyChange = true;

        this.pickAvatarAnimator.ResetTrigger("ShowMessageBox");
        this.pickAvatarAnimator.SetTrigger("HideMessageBox");

        this.playerNicknameAccepted = false;
    }

    public void OnInputEnd()
    {
        // The uppercased text is written back to the field, so the player sees exactly the name
        // that is validated and later saved.
        this.inputNickname = this.nicknameInputField.text.ToUpper();
        this.nicknameInputField.text = this.inputNickname;

        var validateText = this.nicknameValidation.Validate(this.inputNickname);
        // The validator signals success with an empty string; any other string is the message to
        // display.
        if (validateText == "")
        {
            this.playerNicknameAccepted = true;
        }
        else
        {
            nicknameMessageBoxText.text = validateText;
            // If animator layer 1 is already in ShakeMessageBox, the shake trigger is set again
            // instead of ShowMessageBox. The other triggers are reset so a pending one cannot fire
            // afterwards.
            if (this.pickAvatarAnimator.GetCurrentAnimatorStateInfo(1).IsName("ShakeMessageBox"))
            {
                this.pickAvatarAnimator.ResetTrigger("ShowMessageBox");
                this.pickAvatarAnimator.ResetTrigger("HideMessageBox");
                this.pickAvatarAnimator.SetTrigger("ShakeMessageBox");
            }
            else
            {
                this.pickAvatarAnimator.ResetTrigger("HideMessageBox");
                this.pickAvatarAnimator.SetTrigger("ShowMessageBox");
            }

            this.playerNicknameAccepted = false;
        }

    }

    public void OnReadyButtonClick()
    {
        Singleton<AudioController>.instance.Play("snd_button");
        // Validation reruns only when the name is not yet accepted. Acceptance is set only in
        // OnInputEnd after inputNickname is assigned, so SaveUserName always receives the
        // validated uppercase name.
        if (!this.playerNicknameAccepted)
        {
            OnInputEnd();
        }

        if (this.playerNicknameAccepted)
        {
            SaveUserName();
            LoadNextScene();
        }
    }

    private void LoadNextScene()
    {
        if (this.userPreferences.playerData.showBasicTutorial)
        {
            LoadingCanvasController.LoadScene("TutorialBasics");
        }
        else
        {
            LoadingCanvasController.LoadScene("MainMenu");
        }

    }

    protected void SaveUserName()
    {
        this.userPreferences.playerData.playerName = this.inputNickname;

        this.userPreferences.Save();
    }
}
