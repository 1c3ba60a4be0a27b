namespace LittleRequester
{
    /// <summary>
    /// Receives the outcome of a request sent through LittleHttpNetworkRequester.
    /// </summary>
    public interface ILittleReceiver
    {
        void OnMessageReceived(LittleResponse response);
    }
}
