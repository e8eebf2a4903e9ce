/*
 * Music and Sound are on unless their PlayerPrefs key holds 0; a missing key reads as 1.
 */
using UnityEngine;

public static class Constants
{
    //--------------------
    public static bool isMusicOn()
    {
        return PlayerPrefs.GetInt("Music", 1) != 0;
    }
    //--------------------
    public static bool isSoundOn()
    {
        return PlayerPrefs.GetInt("Sound", 1) != 0;
    }
}
