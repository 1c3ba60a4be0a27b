/*
 * Profile record from the server. DecryptPreferences replaces the base64 DES text in preferences
 * with its plaintext JSON and then parses it into playerData, so it must run only once.
 */
using System;

using UnityEngine;

[Serializable]
public class NetworkUserPreferences {
    public string facebook_id;
    public string name;
    public int gender;
    public int profile;
    public string date;
    public string device_id;
    public string preferences;
    public int version;
    public PlayerData playerData;

    public void DecryptPreferences () {
        preferences = DES.DecryptFromBase64 (preferences, "KEY_HERE");
        playerData = JsonDecoder.FromJson<PlayerData> (preferences);
    }
}
