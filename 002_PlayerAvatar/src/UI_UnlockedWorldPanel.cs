/*
 * Panel showing one unlocked world: its number, its progress as text and as a slider, and its
 * artwork. Enable and Disable only toggle the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_UnlockedWorldPanel : MonoBehaviour {
    [SerializeField] Text _worldCountText;
    [SerializeField] Text _worldProgressText;
    [SerializeField] Slider _worldProgressSlider;
    [SerializeField] Image _worldArtworld;

    public void Enable () {
        gameObject.SetActive (true);
    }

    public void Disable () {
        gameObject.SetActive (false);
    }

    public void Initialize (int worldCount, int worldProgress, int maxWorldProgress, Color fillColor, Sprite panelSprite) {
        SetFillColor (fillColor);
        _worldCountText.text = worldCount.ToString ();
        _worldProgressText.text = worldProgress.ToString () + "/" + maxWorldProgress.ToString ();
        // Float division gives the slider fraction, so 3 of 10 shows "3/10" and 0.3. A maximum of
        // zero yields infinity or NaN rather than an exception.
        _worldProgressSlider.value = (float)worldProgress / (float)maxWorldProgress;
        _worldArtworld.sprite = panelSprite;
    }

    void SetFillColor (Color fillColor) {
        // ColorBlock is a struct, so it is copied, changed and assigned back. The fill colour is
        // stored in the disabled tint.
        ColorBlock colorBlock = _worldProgressSlider.colors;
        colorBlock.disabledColor = fillColor;
        _worldProgressSlider.colors = colorBlock;
    }
}
