/// <summary>
/// Login outcomes; zero means the user does not exist.
/// </summary>
public enum LOGIN_RESPONSE
{
    USER_NOT_EXISTS = 0,
    NETWORK_ERROR = 1,
    HTTP_ERROR = 2,
    SUCCESS = 3,
}
