/*
 * Shows one player's superpower charge as an Image fill amount. Events for other players are
 * ignored. The listeners are added in Initialize and removed in OnDestroy.
 */
using PlayerAvatar;
using UnityEngine;
using UnityEngine.UI;

public class TestAbilityPowerLoadingIndicator : MonoBehaviour
{
	Image _image;
	Player _player;
	
	void Awake()
	{
		_image = GetComponent<Image>();	
	}

	public void Initialize(Player player)
	{
		_player = player;
	    PlayerObservers.OnPlayerSuperPowerLoading.Register(OnLoading);
	    PlayerObservers.OnPlayerSuperPowerFilled.Register(OnFilled);
	}

	public void OnLoading(Player player, float value)
	{
		if (player != _player)			
			return;
		_image.fillAmount = value;
        
	}

	public void OnFilled(Player player)
	{
		if (player != _player)			
			return;
		// The filled event forces a full bar whatever the last loading value was.
		_image.fillAmount = 1;
	}

    void OnDestroy()
	{
		PlayerObservers.OnPlayerSuperPowerLoading.Unregister(OnLoading);
		PlayerObservers.OnPlayerSuperPowerFilled.Unregister(OnFilled);
	}
}
