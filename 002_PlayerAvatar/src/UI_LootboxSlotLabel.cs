using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label on a loot box slot: it fades with its chest and shows the pressed sprite while the slot
/// is held.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UI_LootboxSlotLabel : MonoBehaviour
{
    [SerializeField] private Image background;
    [SerializeField] private Sprite normalSprite;
    [SerializeField] private Sprite pressedSprite;

    public void SetAlpha(float alpha)
    {
        GetComponent<CanvasGroup>().alpha = alpha;
    }

    public void OnClickChangeSprite(bool pressed)
    {
        background.sprite = pressed ? pressedSprite : normalSprite;
    }
}
