/*
 * Text files in the persistent data folder, stored as Base64 DES like the player's preferences.
 */
using System;
using System.IO;
using UnityEngine;

public static class EncryptedFile
{
    private const string DESKey = "CHANGEME";

    public static bool FileExists(string fileName)
    {
        return File.Exists(GetPath(fileName));
    }

    /// <summary>
    /// Returns "" for a file that cannot be decrypted, which JsonUtility reads as no data.
    /// </summary>
    public static string ReadFile(string fileName)
    {
        try
        {
            return DES.DecryptFromBase64(File.ReadAllText(GetPath(fileName)), DESKey);
        }
        catch (Exception exception)
        {
            Debug.Log("Unreadable file " + fileName + ": " + exception.Message);
            return "";
        }
    }

    public static void WriteFile(string fileName, string text)
    {
        File.WriteAllText(GetPath(fileName), DES.EncryptToBase64(text, DESKey));
    }

    private static string GetPath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName;
    }
}
