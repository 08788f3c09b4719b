/*
 * Stores the sound and music switches as 1 or 0 under the keys "sound" and "music", saving on
 * every set. A missing key reads as on.
 */
using UnityEngine;

public static class SoundPref{
    static string soundKey = "sound";
    static string musicKey = "music";


    public static void setSoundOn(bool on){
        PlayerPrefs.SetInt(soundKey,on?1:0);
        PlayerPrefs.Save();
    }

    public static bool isSoundOn(){
        return PlayerPrefs.GetInt(soundKey,1) == 1;
    }

    public static void setMusicOn(bool on){
        PlayerPrefs.SetInt(musicKey,on?1:0);
        PlayerPrefs.Save();
    }

    public static bool isMusicOn(){
        return PlayerPrefs.GetInt(musicKey,1) == 1;
    }

}
