using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot decoration whose sprite follows the slot's state.
/// </summary>
[RequireComponent(typeof(Image))]
public class UI_LootboxSlotUsageIndicator : MonoBehaviour
{
    /// <summary>
    /// One sprite per LootBoxSlot.State, in the enum's order.
    /// </summary>
    [SerializeField] private Sprite[] stateSprites;

    public void SetImage(LootBoxSlot.State state)
    {
        GetComponent<Image>().sprite = stateSprites[(int)state];
    }
}
