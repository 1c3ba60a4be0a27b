/*
 * Serialises HTTP calls to the game server through a queue that is served one request at a time,
 * first in, first out. HttpRequest enqueues a request and tries to start it, and the
 * isRequestServed flag blocks a second start while a ServeRequest coroutine runs. When that
 * coroutine finishes, it calls OnHttpRequestCompleted, which pulls the next entry. Each request is
 * POSTed as a JSON body to a URL chosen from its type, with up to two attempts. The outcome is
 * wrapped in an HttpResponse and handed to the request's sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;

public class HttpNetworkManager : Singleton<HttpNetworkManager> {
    /// <summary>
    /// Holds pending requests, oldest at index 0. The request being served has already been
    /// removed.
    /// </summary>
    protected List<HttpRequest> requests;

    /// <summary>
    /// Stays true while a ServeRequest coroutine runs, which keeps serving strictly one at a time.
    /// </summary>
    bool isRequestServed = false;

    /// <summary>
    /// Per-attempt timeout in seconds; the next field is the number of attempts per request.
    /// </summary>
    readonly int timeout = 3;
    readonly int maxAttempts = 2;

    /// <summary>
    /// Base for every endpoint below except Test.
    /// </summary>
    public const string serverUrl = "http://game-server.example/";

    void Awake () {
        requests = new List<HttpRequest> ();
    }

    protected void _createTestRequest () {
        HttpRequest request = new HttpRequest ();
        request.requestType = HttpRequestType.Test;

        this.HttpRequest (request);
    }

    /// <summary>
    /// Counts queued requests plus the one in flight, so 2 queued while one is served gives 3.
    /// </summary>
    public int GetRequestsNumber () {
        return requests.Count + (isRequestServed == true ? 1 : 0);
    }

    /// <summary>
    /// Always returns true. Equal requests are queued again, not merged.
    /// </summary>
    public bool HttpRequest (HttpRequest request) {
        requests.Add (request);

        PrepareNextRequest ();

        return true;
    }

    protected void PrepareNextRequest () {
        if (CanNextRequestBeServed () == true) {
            ServeNextRequest ();
        }
    }

    protected bool CanNextRequestBeServed () {
        return requests.Count != 0 && isRequestServed == false;
    }

    /// <summary>
    /// The entry is removed before the coroutine starts, so it cannot be picked again.
    /// </summary>
    protected void ServeNextRequest () {
        HttpRequest request = requests[0];

        requests.RemoveAt (0);
        StartCoroutine (ServeRequest (request));
    }

    protected IEnumerator ServeRequest (HttpRequest request) {
        isRequestServed = true;

        string url = GetUrlFromHttpRequestType (request);
        UnityWebRequest webRequest = null;

        // After the loop, webRequest holds the last attempt, which decides the result. A success
        // on the first try skips the second attempt.
        for (int i = 0; i < maxAttempts; i++) {
            byte[] data;

            // An empty body is replaced by a single byte, so the upload always has content.
            if (request.data.Length > 0) {
                data = System.Text.Encoding.UTF8.GetBytes (request.data);
            } else {
                data = new byte[1];
            }

            webRequest = new UnityWebRequest (url, UnityWebRequest.kHttpVerbPOST);
            webRequest.uploadHandler = new UploadHandlerRaw (data);
            webRequest.downloadHandler = new DownloadHandlerBuffer ();
            webRequest.SetRequestHeader ("Content-Type", "application/json");
            webRequest.timeout = timeout;

            yield return webRequest.SendWebRequest ();

            if (webRequest.isNetworkError == false && webRequest.isHttpError == false) {
                break;
            }
        }

        // The flag clears before the sender is called, so a request the sender enqueues in its
        // callback starts at once instead of waiting.
        isRequestServed = false;
        HttpResponse response = new HttpResponse ();
        response.requestType = request.requestType;
        response.data = "";

        // HTTP errors are checked before network errors. Only a successful response carries the
        // body text; otherwise data stays empty.
        if (webRequest.isHttpError == true) {
            response.result = HttpResponseResult.HttpError;
        } else if (webRequest.isNetworkError == true) {
            response.result = HttpResponseResult.NetworkError;
        } else {
            response.data = webRequest.downloadHandler.text;
            response.result = HttpResponseResult.Ok;
        }

        INetworkReciver sender = request.sender;

        // The callback runs only when IsDefault reports false; otherwise the response is
        // discarded.
        if (sender.IsDefault () == false) {
            sender.OnMessageReceived (response);
        }

        // Starts the next queued request, if there is one.
        OnHttpRequestCompleted ();
    }

    protected void OnHttpRequestCompleted () {
        PrepareNextRequest ();
    }

    /// <summary>
    /// Maps the request type to an endpoint. Types in the first group, and any unlisted type, use
    /// the bare base URL. Test uses a fixed external address, and every other type appends a script
    /// name and a numeric t code.
    /// </summary>
    protected string GetUrlFromHttpRequestType (HttpRequest request) {
        string url = serverUrl;

        switch (request.requestType) {
            default:
            case HttpRequestType.SaveHillsRecords:
            case HttpRequestType.GetHillRecords:
            case HttpRequestType.GetUserRecords:
                break;
            case HttpRequestType.SetFacebookFriends:
                url += "SocialRequests.php?t=1";
                break;
            case HttpRequestType.Test:
                url = "http://www.onet.pl";
                break;
            case HttpRequestType.Register:
                url += "UserRequests.php?t=1";
                break;

            case HttpRequestType.Login:
                url += "UserRequests.php?t=2";
                break;

            case HttpRequestType.SaveUserPreferences:
                url += "UserRequests.php?t=4";
                break;

            case HttpRequestType.SaveHillRecord:
                url += "UserRequests.php?t=8";
                break;

            case HttpRequestType.GetHillRecord:
                url += "UserRequests.php?t=10";
                break;

            case HttpRequestType.SetNewUserName:
                url += "UserRequests.php?t=5";
                break;

            case HttpRequestType.SetFacebookId:
                url += "UserRequests.php?t=3";
                break;

            case HttpRequestType.CreateNewGame:
                url += "GameRequest.php?t=1";
                break;

            case HttpRequestType.GetRoomState:
                url += "GameRequest.php?t=2";
                break;

            case HttpRequestType.SetNewData:
                url += "GameRequest.php?t=3";
                break;

            case HttpRequestType.CreateNewFriendsGame:
                url += "GameRequest.php?t=4";
                break;

            case HttpRequestType.GetFriendsAllRoomsData:
                url += "GameRequest.php?t=5";
                break;

            case HttpRequestType.ForgetFriendsRoom:
                url += "GameRequest.php?t=6";
                break;

            case HttpRequestType.GetFacebookGameState:
                url += "GameRequest.php?t=7";
                break;

            case HttpRequestType.SetFacebookNewMove:
                url += "GameRequest.php?t=8";
                break;

            case HttpRequestType.PushNotificationRegisterDevice:
                url += "UserRequests.php?t=13";
                break;

            case HttpRequestType.GetRankRangeResponse:
                url += "UserRequests.php?t=14";
                break;
            case HttpRequestType.GetRankPointsResponse:
                url += "UserRequests.php?t=15";
                break;

            case HttpRequestType.WipeoutDataForNewSeasonSucess:
                url += "UserRequests.php?t=16";
                break;

            case HttpRequestType.GetRanksRanking:
                url += "UserRequests.php?t=17";
                break;

            case HttpRequestType.GetFriendsRanking:
                url += "UserRequests.php?t=18";
                break;

            case HttpRequestType.GetServerTime:
                url += "UserRequests.php?t=19";
                break;

            case HttpRequestType.GetActiveTournaments:
                url += "TournamentsRequest.php?t=1";
                break;

            case HttpRequestType.GetTournamentGame:
                url += "TournamentsRequest.php?t=5";
                break;

            case HttpRequestType.RegisterToTournament:
                url += "TournamentsRequest.php?t=2";
                break;

            case HttpRequestType.SetTournamentMove:
                url += "TournamentsRequest.php?t=6";
                break;

            case HttpRequestType.ForgetOnlineTournament:
                url += "TournamentsRequest.php?t=7";
                break;

            case HttpRequestType.GetActionMessages:
                url += "SocialRequests.php?t=4";
                break;

            case HttpRequestType.RemoveActionMessage:
                url += "SocialRequests.php?t=6";
                break;

            case HttpRequestType.GetFriendsRecordsOnHill:
                url += "SocialRequests.php?t=2";
                break;

        }
        return url;
    }
}
