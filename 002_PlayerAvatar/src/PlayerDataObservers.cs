/// <summary>
/// Static event hubs raised when the player data panel shows or hides.
/// </summary>
public class PlayerDataObservers
{
    public static Observable.Subject OnPlayerDataPanelShow = new Observable.Subject();
    public static Observable.Subject OnPlayerDataPanelHide = new Observable.Subject();
}
