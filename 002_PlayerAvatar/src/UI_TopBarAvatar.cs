/*
 * Holds the serialized images and objects of one top bar avatar and switches them between states.
 * Callers supply the sprites and flags, and this class only applies them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TopBarAvatar : MonoBehaviour
{
    [SerializeField] GameObject lockedSkillObject;
    [SerializeField] Image playerAvatarImage;
    [SerializeField] Image playerSuperPowerImage;
    [SerializeField] Image topBarFrameImage;
    [SerializeField] SuperPowerGlow glowObject;

    [Header("Colors")]
    [SerializeField] Color activeSuperPowerColor = Color.black;
    [SerializeField] Color inactiveSuperPowerColor = Color.black;

    [Header("Sprites")]
    [SerializeField] Sprite activeFrameSprite;
    [SerializeField] Sprite inactiveFrameSprite;

	void Awake () {
        // Every avatar starts unlocked and not ready, with the glow hidden and stopped.
        SetLockedState(false);
        SetSuperPowerReady(false);
	}

    public void SetPlayerAvatar(Sprite avatar)
    {
        playerAvatarImage.sprite = avatar;
    }

    public void SetPlayerSuperPower(Sprite superPower)
    {
        playerSuperPowerImage.sprite = superPower;
    }

    public void SetLockedState(bool state)
    {
        lockedSkillObject.SetActive(state);
    }

    public void SetSuperPowerReady(bool state)
    {
        // Ready swaps in the active frame and color and shows and plays the glow, while not ready
        // reverses all three. Both colors stay black unless set in the Inspector.
        topBarFrameImage.sprite = state ? activeFrameSprite : inactiveFrameSprite;
        playerSuperPowerImage.color = state ? activeSuperPowerColor : inactiveSuperPowerColor;
        glowObject.gameObject.SetActive(state);

        if (state)
        {
            glowObject.Play();
        }
        else
        {
            glowObject.Stop();
        }
    }
}
