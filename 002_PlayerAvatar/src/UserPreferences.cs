/*
 * Keeps the player's saved data in memory and on disk. Awake loads the file from the persistent
 * data path, decrypting it with the DES helper and reading it as JSON into playerData. Save stamps
 * the save time and writes the encrypted file. It then sends the data to the server only when
 * logged in and when at least remoteSaveInterval seconds have passed since the last remote send.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;

public class UserPreferences : Singleton<UserPreferences> 
{
    private static UserPreferences _instance;

    private const string DESKey = "CHANGEME";
    private string userPreferencesFile = "/userPreferences.dat";
    public PlayerData playerData = new PlayerData();
    /// <summary>
    /// Starts far in the past so the first save after login passes the interval check.
    /// </summary>
    private DateTime lastRemoteSaveDate = new DateTime(1900, 1, 1);
    public float remoteSaveInterval = 60f;
  
    private void Awake() 
    {
        InitializePlayerData();
    }

    // Load file from persistent data
    public void Load()
    {
       
        string path = Application.persistentDataPath + userPreferencesFile;

        // Without a file, the default PlayerData from the field initializer stays in use.
        if (File.Exists(path))
        {
            string dataToLoad = File.ReadAllText(path);
            dataToLoad = DES.DecryptFromBase64(dataToLoad, DESKey);
            playerData = JsonUtility.FromJson<PlayerData>(dataToLoad);
            return;
        }
        else
            Debug.Log("User Preferences not exists");
    }

    private void InitializePlayerData()
    {
        Load();
    }

    [ContextMenu("Force Save")]
    public void Save()
    {
        UpdateDateOfPlayerDataSave();
        SaveLocal();
        SaveRemote();
    }

    protected void UpdateDateOfPlayerDataSave()
    {
        // Local time, written as a string in the current culture's format.
        playerData.saveDate = DateTime.Now.ToString();
    }

    protected void SaveLocal()
    {
        string path = Application.persistentDataPath + userPreferencesFile;
        string dataToSave = JsonUtility.ToJson(playerData);
        // Serialized to JSON first, then encrypted and stored as Base64 text; Load undoes these
        // steps in reverse order.
        dataToSave = DES.EncryptToBase64(dataToSave, DESKey);
        File.WriteAllText(path, dataToSave);
    }

    protected void SaveRemote()
    {
        if(HaveSaveRemotePermission())
        {
            SaveRemotePreferencessData();
        }
    }

    public void SaveRemotePreferencessData()
    {
        // Public and unthrottled: calling it directly sends at once and restarts the interval.
        lastRemoteSaveDate = DateTime.Now;
        HttpRequest requestForSaveRemoteData = new HttpRequest();
        requestForSaveRemoteData.sender = null;
        requestForSaveRemoteData.requestType = HttpRequestType.SaveUserPreferences;
        requestForSaveRemoteData.data = CreateUserPreferencesJson();
        HttpNetworkManager.instance.HttpRequest(requestForSaveRemoteData);
    }

    // ---- NETWORK SAVING ----


    private bool HaveSaveRemotePermission()
    {
        DateTime currentDate = DateTime.Now;
        // With the default 60 seconds, a save 30 seconds after the last send stays local only and
        // a save 60 seconds after it is sent; skipped saves are not queued, so the next allowed
        // save carries the latest data.
        DateTime remoteSaveFutureDate = lastRemoteSaveDate.AddSeconds(remoteSaveInterval);
        if(Globals.instance.serverLoggedIn && (currentDate.CompareTo(remoteSaveFutureDate) >= 0))
        {
            return true;
        }
        return false;
    }

    protected string CreateUserPreferencesJson()
    {
        NetworkSetPreferencesData requestData = new NetworkSetPreferencesData();
        requestData.user_id = playerData.userId;
        requestData.ios = Globals.instance.ios;
        // playerData is serialized separately and stored as a string, so its JSON sits nested
        // inside the request's JSON.
        requestData.preferences = JsonUtility.ToJson(playerData);
        // Called after all fields are set and before the request is serialized.
        requestData.CreateSecureString();
        return JsonUtility.ToJson(requestData);
    }
}
