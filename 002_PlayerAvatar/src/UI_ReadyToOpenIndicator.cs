/// <summary>
/// The "ready to open" label of a slot; it fades in when the chest becomes ready.
/// </summary>
public class UI_ReadyToOpenIndicator : UI_LootboxSlotLabel
{
    public void PlayAnimation()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", 0.3f,
            "onupdate", "SetAlpha"
        ));
    }
}
