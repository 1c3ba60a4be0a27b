/// <summary>
/// Outcome of a server call; Ok is three and zero is Error.
/// </summary>
public enum HttpResponseResult
{
    Error = 0,

    HttpError = 1,
    NetworkError = 2,
    Ok = 3
}
