/// <summary>
/// Holds the integer result parsed from a server reply; HttpResponse treats negative values as
/// errors.
/// </summary>
public class NetworkError {
    public int result;
}
