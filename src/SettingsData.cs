/*
 * A serializable snapshot of the three settings, copied from a SettingsMenu so JsonUtility can
 * write it to disk.
 */
using UnityEngine;


[System.Serializable]
public class SettingsData
{
    public bool debug;
    public bool cheat;
    public float music_volume;

    public SettingsData()
    {
    }

    public SettingsData(SettingsMenu settings)
    {
        debug = settings.debug;
        cheat = settings.cheat;
        music_volume = settings.music_volume;
    }
}
