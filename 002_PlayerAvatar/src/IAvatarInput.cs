/// <summary>
/// Input source for an avatar, polled through UpdateInput and detached with Unregister.
/// </summary>
public interface IAvatarInput 
{
    void UpdateInput();
    void Unregister();
}
