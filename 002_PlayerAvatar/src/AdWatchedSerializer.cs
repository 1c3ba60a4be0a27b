/*
 * Keeps a persisted list of ad names marked as seen. Awake loads the list from a JSON file under
 * the persistent data path, each added name is written back at once, and lookups only test
 * membership in memory.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VisitedAds
{
    public List<string> listOfVisitedAds = new List<string>();
}

public class WatchedAdsSerializer : MonoBehaviour {

    protected VisitedAds visitedAds;
    private string savePath;

    private void Awake()
    {
        savePath = Application.persistentDataPath + "/seenads.dat";
        visitedAds = new VisitedAds();
        LoadSeenAds();

    }

    public void AddSeenAd(string adName)
    {
        // Duplicates are not checked, so adding a name twice stores it twice; WasAdVisited still
        // returns true.
        visitedAds.listOfVisitedAds.Add(adName);
        SaveSeenAds();
    }

    public bool WasAdVisited(string adName)
    {
        return visitedAds.listOfVisitedAds.Contains(adName);
    }

    private void LoadSeenAds()
    {
        string visitedAdAsJSON = ReadVisitedAds();
        ConvertVisitedAdsJsonToObject(visitedAdAsJSON);
    }

    private string ReadVisitedAds()
    {
        string jsonAsString = "";
        try
        {
            jsonAsString = File.ReadAllText(savePath);
        }
        
        catch
        {
            // A missing or unreadable file yields an empty string, which leaves the fresh empty
            // list from Awake in place.
            jsonAsString = "";
        }
        return jsonAsString;
    }

    private void ConvertVisitedAdsJsonToObject(string json)
    {
        if(json != "")
        {
            try
            {
                visitedAds = JsonUtility.FromJson<VisitedAds>(json);
            }

            catch
            {
                // Malformed JSON falls back to an empty list instead of letting Awake fail.
                visitedAds = new VisitedAds();
            }

        }

    }

    private void SaveSeenAds()
    {
        string visitedAdsAsJSON = JsonUtility.ToJson(visitedAds);
        File.WriteAllText(savePath, visitedAdsAsJSON);
    }
}
