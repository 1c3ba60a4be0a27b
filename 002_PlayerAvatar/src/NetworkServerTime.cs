/// <summary>
/// Holds the server time from a reply as an unparsed string.
/// </summary>
public class NetworkServerTime {
    public string server_time;
}
