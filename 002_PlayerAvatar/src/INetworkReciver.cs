/// <summary>
/// Callback that receives an HttpResponse once a network request finishes.
/// </summary>
public interface INetworkReciver
{
    void OnMessageReceived(HttpResponse response);
}
