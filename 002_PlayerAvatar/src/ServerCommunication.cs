/*
 * Sends login and register requests through HttpNetworkManager and handles their replies, which
 * OnMessageReceived routes by request type. Each outcome goes to serverResponse as a response enum
 * value, and no callback is made when serverResponse is null. After a successful login, the
 * received preferences are decrypted, and local player data is replaced only if the server's save
 * date is later.
 */
using UnityEngine;

public class ServerCommunication : MonoBehaviour, INetworkReciver
{
	/// <summary>
	/// Holds the latest reply for the login handlers, which read this field instead of taking a
	/// parameter; OnMessageReceived sets it before dispatching.
	/// </summary>
	private HttpResponse httpResponse;
	private HttpResponse responseReceived;

	public IServerResponse serverResponse;

	protected const int LOGIN_USER_NOT_EXISTS = -2;
	protected const int USER_NAME_ACCEPTED = 1;
	protected const int REGISTER_REQUEST_ACCEPTED = 1;
	
	public void OnMessageReceived(HttpResponse response)
	{
			responseReceived = response;
			httpResponse = response;
			// Replies for any other request type are stored and then ignored.
			switch (response.requestType)
			{
				case HttpRequestType.Register:
				OnUserRegister(response);
				break;
				case HttpRequestType.Login:
				OnUserLogin();
				break;
			}
	}

	public void LoginUser()
	{
		NetworkLogin loginData = CreateNetworkLoginData();
		HttpRequest httpRequest = CreateLoginHttpRequest(loginData);
		Singleton<HttpNetworkManager>.instance.HttpRequest(httpRequest);
	}

	private NetworkLogin CreateNetworkLoginData()
	{
		return new NetworkLogin 
		{
			ios = Singleton<Globals>.instance.ios,
			user_id = Singleton<UserPreferences>.instance.playerData.userId
		};
	}

	private HttpRequest CreateLoginHttpRequest(NetworkLogin loginData)
	{
		return new HttpRequest
		{
			sender = this,
			requestType = HttpRequestType.Login,
			data = JsonUtility.ToJson(loginData)
		};
	}

	protected void OnUserLogin()
	{
		if (httpResponse.IsError())
		{
			OnLoginError();
		}
		else
		{
			OnLoginDataReceived();
		}

		// Set after both branches, so the flag also turns true when the login failed.
		Singleton<Globals>.instance.serverLoggedIn = true;
	}

	private void OnLoginError()
	{
		// A LOGIN_USER_NOT_EXISTS result is checked first. Any other error is classed by
		// GetErrorType, and a type other than HttpError or NetworkError sends no callback.
		if (httpResponse.GetDataError().result == LOGIN_USER_NOT_EXISTS)
		{
			if (serverResponse != null)
			{
				serverResponse.OnLoginResponse(LOGIN_RESPONSE.USER_NOT_EXISTS);
			}
		}
		else
		{
			HttpResponseResult result = httpResponse.GetErrorType();
			
			if (serverResponse != null)
			{
				if (result == HttpResponseResult.HttpError)
				{
					serverResponse.OnLoginResponse(LOGIN_RESPONSE.HTTP_ERROR);
				}
				else if (result == HttpResponseResult.NetworkError)
				{
					serverResponse.OnLoginResponse(LOGIN_RESPONSE.NETWORK_ERROR);
				}
			}
		}
	}

	protected void OnLoginDataReceived()
	{
		NetworkUserPreferences receivedUserPreferences = JsonDecoder.FromJson<NetworkUserPreferences>(httpResponse.data);

		receivedUserPreferences.DecryptPreferences ();	

		// Only the player data depends on the date check; SUCCESS is reported below either way.
		if (ValidateReceivedUserPreferences (receivedUserPreferences) )
		{
			OverrideAndSaveLocalPlayerData (receivedUserPreferences);

		}
		else
		{
			Debug.Log("Recived UserPreferences is not newer version");
		}

		OverrideAndSaveLocalProgress (receivedUserPreferences);

		if (serverResponse != null)
		{
			serverResponse.OnLoginResponse(LOGIN_RESPONSE.SUCCESS);
		}
	}

	protected void OverrideAndSaveLocalProgress (NetworkUserPreferences receivedUserPreferences)
	{
	}

	protected bool ValidateReceivedUserPreferences (NetworkUserPreferences receivedUserPreferences)
	{
		return ValidateReceivedPreferencesSaveDate (receivedUserPreferences);
	}

	protected bool ValidateReceivedPreferencesSaveDate(NetworkUserPreferences receivedUserPreferences)
	{
		UserPreferences userPreferences = Singleton<UserPreferences>.instance;

		System.DateTime serverDateTime = CreateDateTimeFromString(receivedUserPreferences.playerData.saveDate);
		System.DateTime lastSaveDateTime = CreateDateTimeFromString(userPreferences.playerData.saveDate);

		// Overwrite player data if the server is newer
		if (System.DateTime.Compare(serverDateTime, lastSaveDateTime) > 0)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// DateTime.Parse follows the current culture and throws on null or malformed text; each such
	/// failure yields the 1900-01-01 fallback.
	/// </summary>
	protected System.DateTime CreateDateTimeFromString(string input)
	{
		System.DateTime earliest = new System.DateTime(1900, 1, 1);

		try
		{
			return System.DateTime.Parse(input);
		}
		catch
		{
			return earliest;
		}
	}

	protected void OverrideAndSaveLocalPlayerData(NetworkUserPreferences receivedUserPreferences)
	{
		Debug.Log("Override local UserPreferences -> server has newer data");

		// Overwrite player data
		UserPreferences userPreferences = Singleton<UserPreferences>.instance;
		// Swaps in the server's playerData object as a whole, then persists it.
		userPreferences.playerData = receivedUserPreferences.playerData;
		userPreferences.Save ();
	}

	public void RegisterUser()
	{
		// Builds the same ios and user_id body as login; only the request type differs.
		NetworkRegister registerData = CreateNetworkRegisterData();
		HttpRequest httpRequest = CreateRegisterHttpRequest(registerData);
		Singleton<HttpNetworkManager>.instance.HttpRequest(httpRequest);
	}

	private NetworkRegister CreateNetworkRegisterData()
	{
		return new NetworkRegister 
		{
			ios = Singleton<Globals>.instance.ios,
			user_id = Singleton<UserPreferences>.instance.playerData.userId
		};
	}

	private HttpRequest CreateRegisterHttpRequest(NetworkRegister registerData)
	{
		return new HttpRequest
		{
			sender = this,
			requestType = HttpRequestType.Register,
			data = JsonUtility.ToJson(registerData)
		};
	}

	protected void OnUserRegister(HttpResponse response)
	{
		if (response.IsError())
		{
			OnRegisterError(response);
		}
		else
		{                      
			OnRegisterDataReceived(response);
		}
	}

	protected void OnRegisterDataReceived(HttpResponse response)
	{
		NetworkNicknameError networkNicknameError = JsonDecoder.FromJson<NetworkNicknameError>(response.data);
		
		// A reply without an HTTP error can still reject the nickname. is_bad is tested before
		// is_taken, so a name flagged both ways reports BAD_WORDS, and a nickname error with
		// neither flag set sends no callback.
		if (networkNicknameError.IsNicknameError())
		{
			if (networkNicknameError.is_bad && serverResponse != null)
			{
				serverResponse.OnRegisterResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.BAD_WORDS);
			}
			else if (networkNicknameError.is_taken && serverResponse != null)
			{
				serverResponse.OnRegisterResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.NICKNAME_TAKEN);
			}
		}
		else
		{
            if (serverResponse != null)
			{
                serverResponse.OnRegisterResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.SUCCESS);
			}
        }
	}
	
	protected void OnRegisterError(HttpResponse response)
	{
		HttpResponseResult result = response.GetErrorType();
		// Error types other than HttpError and NetworkError send no callback.
		if (serverResponse != null)
		{
			if (result == HttpResponseResult.HttpError)
			{
				serverResponse.OnRegisterResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.HTTP_ERROR);
			}
			else if (result == HttpResponseResult.NetworkError)
			{
				serverResponse.OnRegisterResponse(REGISTER_AND_SET_AVATAR_GENDER_NAME_RESPONSE.NETWORK_ERROR);
			}
		}
	}
}
