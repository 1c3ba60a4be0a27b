/// <summary>
/// Static event hubs raised when a sub-panel of the player development hub closes.
/// </summary>
public class CharacterDevelopmentObservers
{
    public static Observable.Subject OnOutfitsPanelClosed = new Observable.Subject();
    public static Observable.Subject SuperPowersPanelClosed = new Observable.Subject();
}
