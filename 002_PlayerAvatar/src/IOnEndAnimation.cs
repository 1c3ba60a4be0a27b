/// <summary>
/// Notified when an animation has finished playing.
/// </summary>
public interface IOnEndAnimation
{
    void OnEndAnimation();
}
