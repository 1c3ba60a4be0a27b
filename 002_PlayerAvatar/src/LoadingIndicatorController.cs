using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading indicator's root inside "LoadingIndicatorBrightCanvas".
/// </summary>
public class LoadingIndicatorController : MonoBehaviour
{
    public void SetIndicatorAppearance(bool show, float alpha)
    {
        gameObject.SetActive(show);
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
        {
            graphic.SetAlpha(alpha);
        }
    }
}
