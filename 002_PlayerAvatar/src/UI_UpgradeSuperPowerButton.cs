/*
 * Shows an upgrade price and shrinks the button uniformly so its width stays within 280 layout
 * units; SetEnable shows or hides the parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_UpgradeSuperPowerButton : MonoBehaviour
{
    private const int MAX_WIDHT = 280;
    [SerializeField]
    private Text _priceText;

    public void SetPrice(int price)
    {
        _priceText.text = price.ToString();
        // The text is rebuilt first so the button's rebuild measures the new price.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_priceText.rectTransform);
        ScalePanel();
    }

    private void ScalePanel()
    {
        RectTransform rt = GetComponent<RectTransform>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
        // Scale is reset before measuring so a shrink from an earlier, longer price does not carry
        // over.
        rt.localScale = Vector3.one;
        if (rt.rect.width > MAX_WIDHT)
        {
            // Example: a width of 350 gives a uniform scale of 0.8.
            rt.localScale = Vector2.one * (MAX_WIDHT / rt.rect.width);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
    }

    public void SetEnable(bool state)
    {
        transform.parent.gameObject.SetActive(state);
    }
}
