/*
 * Writes the settings as JSON to settings.hoodie in the platform's persistent data folder and
 * reads them back. Loading returns null when the file is missing or its text cannot be parsed.
 */
using UnityEngine;

using System;
using System.IO;



public class SaveSystem
{
    public static void SaveData(SettingsMenu settings)
    {
        string path = Application.persistentDataPath + "/settings.hoodie";

        File.WriteAllText(path, JsonUtility.ToJson(new SettingsData(settings)));
    }

    public static SettingsData LoadSettings()
    {
        string path = Application.persistentDataPath + "/settings.hoodie";
        if (File.Exists(path))
        {
            try
            {
                return JsonUtility.FromJson<SettingsData>(File.ReadAllText(path));
            }
            catch (ArgumentException)
            {
                Debug.Log("Save file could not be read in " + path);
                return null;
            }
        }
        else
        {
            Debug.Log("Save file not found in " + path);
            return null;
        }
    }
}
