/// <summary>
/// Receives login, registration and username-change outcomes; registration and renaming share one
/// result enum.
/// </summary>
public interface IServerResponse
{
    void OnLoginResponse(LOGIN_RESPONSE response);
    void OnRegisterResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE response);
    void OnUsernameChangeResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE response);
}
