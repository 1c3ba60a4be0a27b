/// <summary>
/// Implemented by anything that reacts to the back action.
/// </summary>
public interface IBackAction
{
    void OnBackAction();
}
