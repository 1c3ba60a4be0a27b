/// <summary>
/// Shows or clears a notification count on the main menu.
/// </summary>
public interface IMainMenuNotificator
{
    void SetNotifications(int value);
    void DiscardNotifications();
}
