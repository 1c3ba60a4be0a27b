using UnityEngine;

/// <summary>
/// Answers ServerCommunication for the game: logs in when the game starts (giving the player a
/// userId first if there is none), registers a player the server does not know and logs in again
/// once registered; other answers are logged. Kept across scenes, as the answers come after the
/// first scene is gone.
/// </summary>
public class ServerLogin : MonoBehaviour, IServerResponse
{
	private ServerCommunication serverCommunication;

	private void Start()
	{
		DontDestroyOnLoad(gameObject);
		serverCommunication = GetComponent<ServerCommunication>();
		serverCommunication.serverResponse = this;
		CreateUserIdIfMissing();
		serverCommunication.LoginUser();
	}

	// Login, register and the remote save send the userId: a player without one gets a new unique
	// id the first time, kept in the saved player data.
	private void CreateUserIdIfMissing()
	{
		UserPreferences userPreferences = Singleton<UserPreferences>.instance;
		if (string.IsNullOrEmpty(userPreferences.playerData.userId))
		{
			userPreferences.playerData.userId = System.Guid.NewGuid().ToString();
			userPreferences.Save();
		}
	}

	public void OnLoginResponse(LOGIN_RESPONSE response)
	{
		if (response == LOGIN_RESPONSE.USER_NOT_EXISTS)
		{
			serverCommunication.RegisterUser();
		}
		else
		{
			Debug.Log("Login: " + response);
		}
	}

	public void OnRegisterResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE response)
	{
		if (response == REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.SUCCESS)
		{
			serverCommunication.LoginUser();
		}
		else
		{
			Debug.Log("Register: " + response);
		}
	}

	public void OnUsernameChangeResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE response)
	{
		Debug.Log("Username change: " + response);
	}
}
