/*
 * Requests one start-of-game ad from the ads server and creates it unless its name is already
 * recorded as seen. Awake keeps the object across scenes, adds a WatchedAdsSerializer to it and
 * picks the platform id; Start then sends the request, so the seen list is already loaded when a
 * response is checked. A valid JSON response becomes an AdJson that is handed to AdsCreator.
 */
using UnityEngine;

public class NetworkAdsManager : MonoBehaviour, LittleRequester.ILittleReceiver {

    //String values
    private string adsServerAddress = "http://ws.ads-server.example/AdsData/GetAdData.php";
    //Int values
    private int platformId = -1;
    //Dependecies
    private WatchedAdsSerializer watchedAdsSerializer;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        CreateDependecies();
        SetPlatformId();
    }

    private void Start()
    {
        DownloadOnStartGameAd();
    }

    private void CreateDependecies()
    {
        watchedAdsSerializer = gameObject.AddComponent<WatchedAdsSerializer>();
    }

    private void SetPlatformId()
    {
        RuntimePlatform platform = Application.platform;
        if(platform == RuntimePlatform.IPhonePlayer)
        {
            platformId = (int)PlatformID.IOS;
            return;
        }
        // Every platform other than iPhone is reported as Android.
        platformId = (int)PlatformID.Android;
    }

    private void DownloadOnStartGameAd()
    {
		LittleRequester.LittleRequest request = new LittleRequester.LittleRequest();
		// The player's game-run count is sent as the request value.
		request.address = CreateDownloadAdURL(AdType.OnGameStart, Singleton<UserPreferences>.instance.playerData.gameRuns);
		request.sender = this;
		Singleton<LittleRequester.LittleHttpNetworkRequester>.instance.SendRequest(request);
    }

    private string CreateDownloadAdURL(AdType adType, int value)
    {
		// If the ad type converts to 1, the application id is 5 and the value is 3, the query
		// begins ?AdTypeRequest=1&ApplicationID=5&ValueOfRequest=3 and ends with the platform id;
		// the parameter names are sent exactly as written.
		string firstPart = adsServerAddress + "?AdTypeRequest=" + ((int)adType).ToString();
		string secondPart = "&ApplicationID=" + Singleton<Globals>.instance.applicationId.ToString();
		string thirdPart = "&ValueOfRequest=" + value.ToString();
		string fourthPart = "&PlatfromID=" + platformId.ToString();
        return firstPart + secondPart + thirdPart + fourthPart;
    }

    public void OnMessageReceived(LittleRequester.LittleResponse response)
    {
        // Failed requests and empty or null bodies are dropped without any further action.
        if(response.result && response.data != null && response.data != "")
        {
            ParseReceivedResponse(response);
        }
    }

    protected void ParseReceivedResponse(LittleRequester.LittleResponse response)
    {
        if(response.data != "" && response.data != "")
        {
            AdJson adJson = ParseAdJson(response.data);
            if(adJson != null)
            {
                if(!watchedAdsSerializer.WasAdVisited(adJson.AdName))
                {
                    AdsCreator.CreateAdFromJson(adJson);
                }
                
            }
        }
    }

    protected AdJson ParseAdJson(string data)
    {
        try
        {
            return JsonUtility.FromJson<AdJson>(data);
        }
        
        catch
        {
            // Malformed JSON yields null instead of an exception, and the caller then creates no
            // ad.
            return null;
        }
    }
}
