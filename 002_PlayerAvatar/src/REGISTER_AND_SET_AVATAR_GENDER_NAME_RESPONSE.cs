/// <summary>
/// Outcomes of registering or renaming; zero is a network error and four is success.
/// </summary>
public enum REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE
{
    NETWORK_ERROR = 0,
    HTTP_ERROR = 1,
    BAD_WORDS = 2,
    NICKNAME_TAKEN = 3,
    SUCCESS = 4,
}
