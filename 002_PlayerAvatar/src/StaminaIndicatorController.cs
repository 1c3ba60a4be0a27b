/*
 * Feeds stamina events for one court side into the StaminaIndicator on the same object. It fills
 * the indicator to full in Start and stops listening when it unregisters in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(StaminaIndicator))]
public class StaminaIndicatorController : MonoBehaviour
{
    [SerializeField] private CourtSide _side = CourtSide.Left;
    private StaminaIndicator _indicator;
    private float staminaChangeTreshold = 0.025f;

    void Awake(){
        _indicator = GetComponent<StaminaIndicator>();
    }

    void Start(){
        Initialize();
    }

    private void Initialize(){
        _indicator.SetStamina(1.0f);

        PlayerAvatar.PlayerObservers.OnStaminaChange.Register(OnPlayerStaminaChanged);
    }

    void OnPlayerStaminaChanged(PlayerAvatar.Player player, float oldValue, float newValue){
        if (player.CourtSide != _side){
            return;
        }

        float changeStaminaValue = newValue - oldValue;
        // Changes of at most 0.025 either way snap the main bar, while a drop from 0.8 to 0.7 is
        // 0.1 and takes the delayed, animated path. The white regeneration marker is refreshed
        // after either.
        if (Mathf.Abs(changeStaminaValue) <= staminaChangeTreshold)
        {
            _indicator.ChangeStaminaWithoutDelay(changeStaminaValue);
        }
        else
        {
            _indicator.ChangeStaminaWithDelay(changeStaminaValue);
        }

        _indicator.CheckMaxRegenrationStamina(player);
    }

    void OnDestroy(){
        PlayerAvatar.PlayerObservers.OnStaminaChange.Unregister(OnPlayerStaminaChanged);
    }
	
}
