using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a server-anchored clock: each server time is stored with the client time it arrived at,
/// and registered timers get every elapsed second, including a catch-up step when a new server time
/// comes in.
/// </summary>
public class GlobalTimer : Singleton<GlobalTimer>, INetworkReciver
{
    //The server time we know for sure (at lastKnowClientTime we got a response)
    private string lastKnowServerTime = "";
    //The client time when a response came.
    private string lastKnowClientTime = "";
    //The elapsed time in the game (since lastKnowClientTime was updated)
    private double secondsElapsedInGame = 0;
    /// <summary>
    /// Client clock minus server clock at the last response; added to server dates to show them in
    /// local time.
    /// </summary>
    private TimeSpan timeZone;
    private HttpRequest httpRequest = null;
    /// <summary>
    /// True while a time request is in flight, so only one request is outstanding at a time.
    /// </summary>
    private bool sendWebRequest = false;
    //Tells if the timer has to update the elapsed time
    private bool updateTimers = false;
    /// <summary>
    /// Retry delay after a failed response grows by one second per failure, from 1 up to a cap of
    /// 5, and resets to 1 on success.
    /// </summary>
    private const int minSecondsRequestDelay = 1;
    private const int maxSecondsRequestDelay = 5;
    private List<ITimeElapsed> timers = new List<ITimeElapsed>();

    // Determina si es el primer pause o es la unica que se esta ejecutando.
    private bool isStartAppPauseMethod = true;
    //Determines the delay that will pass until a new request to get the server time
    private int currentSecondsRequestDelay = minSecondsRequestDelay; 

    private void Start()
    {
        SendRequestTime();
    }

    private HttpRequest CreateRequest()
    {
        // The same request object is built once and reused for every send.
        if (httpRequest == null)
        {
            httpRequest = new HttpRequest();
            httpRequest.sender = this;
            httpRequest.requestType = HttpRequestType.GetServerTime;
            httpRequest.data = "";
        }

        return httpRequest;
    }

    private void SendRequestTime()
    {
        if (sendWebRequest == true)
        {
            return;
        }

        sendWebRequest = true;

        HttpNetworkManager.instance.HttpRequest(CreateRequest());
    }

    public void OnMessageReceived(HttpResponse response)
    {
        // Cleared first so a retry or resume can send again whatever the outcome.
        sendWebRequest = false;

        bool hasErrors = false;
        NetworkServerTime serverTime = null;

        if (response.IsError() || string.IsNullOrEmpty(response.data))
        {
            hasErrors = true;
        }
        else
        {
            serverTime = JsonUtility.FromJson<NetworkServerTime>(response.data);

            if (serverTime == null)
            {
                hasErrors = true;
            }
            else if (string.IsNullOrEmpty(serverTime.server_time))
            {
                hasErrors = true;
            }
        }

        if (hasErrors)
        {
            // Stops any pending retry so only one delayed request is queued.
            StopAllCoroutines();
            StartCoroutine(DelayedRequestTime(currentSecondsRequestDelay));
            // The delay is read before it grows: failures wait 1, 2, 3, 4, 5, 5... seconds.
            currentSecondsRequestDelay = Mathf.Min(currentSecondsRequestDelay + 1, maxSecondsRequestDelay);
        }
        else
        {
            currentSecondsRequestDelay = minSecondsRequestDelay;

            // First success only anchors the clock; later ones also push the drift to timers.
            if (lastKnowServerTime == "")
            {
                SetNewTime(serverTime.server_time);
                updateTimers = true;
            }
            else
            {
                GetNewTimeFromServer(serverTime.server_time);
            }
        }
    }

    IEnumerator DelayedRequestTime(int delayTimeSecodns)
    {
        yield return new WaitForSeconds(delayTimeSecodns);
        SendRequestTime();
    }

    private void GetNewTimeFromServer(string newTime)
    {
        // Where our clock thinks the server is now: last server time plus seconds counted locally
        // since.
        DateTime expectedServerTime = DateTime.Parse(lastKnowServerTime).AddSeconds(secondsElapsedInGame);
        DateTime newDateTime = DateTime.Parse(newTime);

        // Positive if the game ran slow or was paused, negative if it ran ahead; timers get the
        // difference, e.g. server 10:05:00 against expected 10:04:40 gives +20 seconds.
        TimeSpan extraTime = newDateTime - expectedServerTime;
        UpdateTimeElapsed(extraTime.TotalSeconds);

        SetNewTime(newTime);
        // Counting restarts from the new anchor so the drift is not applied twice.
        secondsElapsedInGame = 0;
        updateTimers = true;
    }

    private void SetNewTime(string newTime)
    {
        lastKnowServerTime = newTime;
        // Stored as a string and parsed back, so sub-second precision is dropped.
        lastKnowClientTime = System.DateTime.Now.ToString();
        CalculateTimeZone(lastKnowServerTime, lastKnowClientTime);
    }
    /// <summary>
    /// Calculates the time difference between the server and the user, example GMT -3
    /// </summary>
    private void CalculateTimeZone(string serverTime, string clientTime)
    {
        DateTime serverDate = DateTime.Parse(serverTime);
        DateTime clientDate = DateTime.Parse(clientTime);

        timeZone = clientDate - serverDate;
    }

    /// <summary>
    /// Returns the local time zone (server + local time)
    /// </summary>
    public TimeSpan GetTimeZone()
    {
        return timeZone;
    }

    /// <summary>
    /// Accepts a date in the server format and returns that date in the local time zone
    /// </summary>
    public DateTime ConvertServerTimeToLocalTime(string serverTime)
    {
        DateTime serverDate = DateTime.Parse(serverTime);
        DateTime localTime = serverDate.Add(GetTimeZone());

        // Rounds to the nearest minute: 12:30:30 becomes 12:31:00, 12:30:29 becomes 12:30:00.
        if (localTime.Second >= 30)
        {
            localTime = localTime.AddSeconds(60 - localTime.Second);
        }
        else
        {
            localTime = localTime.Subtract(new TimeSpan(0, 0, localTime.Second));
        }

        return localTime;
    }

    //Use this method to register the object that needs to be updated when timeElapsed
    /// <summary>
    /// Registers the timer.
    /// </summary>
    /// <returns><c>true</c>, if timer was registered, <c>false</c> otherwise.</returns>
    /// <param name="timer">Timer.</param>
    public bool RegisterTimer(ITimeElapsed timer)

    {
        for (int i = 0; i < timers.Count; i++)
        {
            // Duplicate registration is refused so a timer never gets the same seconds twice.
            if (timers[i] != null && timers[i] == timer)
            {
                return false;
            }
        }

        timers.Add(timer);
        return true;
    }

    /// <summary>
    /// Unregisters the timer.
    /// </summary>
    /// <returns><c>true</c>, if timer was unregistered, <c>false</c> otherwise.</returns>
    /// <param name="timer">Timer.</param>
    public bool UnregisterTimer(ITimeElapsed timer)
    {
        // Walks backwards so RemoveAt does not skip entries; null entries met on the way are
        // pruned too.
        for (int i = (timers.Count - 1); i >= 0; i--)
        {
            if(timers[i] == null)
            {
                timers.RemoveAt(i);
            }
            else if (timers[i] == timer)
            {
                timers.RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Calls TimeElapsed from every registered object
    /// </summary>
    /// <param name="seconds"></param>
    private void UpdateTimeElapsed(double seconds)
    {
        for (int i = 0; i < timers.Count; i++)
        {
            if (timers[i] != null)
            {
                timers[i].TimeElapsed(seconds);
            }
        }
    }

    /// <summary>
    /// Updates the time elapsed while the game is running
    /// </summary>
    private void Update()
    {
        if (updateTimers == true)
        {
            // Unscaled so timescale changes do not slow the countdown.
            float secondsElapsed = Time.unscaledDeltaTime;
            UpdateTimeElapsed(secondsElapsed);
            secondsElapsedInGame += secondsElapsed;
        }
    }

    private void OnApplicationPause(bool isPause)
    {
        // The first pause callback is ignored; it arrives at startup and is not a real pause.
        if (isStartAppPauseMethod == true)
        {
            isStartAppPauseMethod = false;
            return;
        }

        if (isPause == true)
        {
            // While paused nothing counts; on resume the server time request covers the gap
            // through the drift step.
            updateTimers = false;
        }
        else
        {
            StopAllCoroutines();
            SendRequestTime();
        }
    }
}
