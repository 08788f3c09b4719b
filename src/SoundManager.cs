/*
 * Keeps lists of sound-effect and music AudioSources and sets their volume to 1 or 0 from the
 * SoundPref switches. Registering a source sets its volume at once. Changing a switch saves it,
 * then reapplies the volume to every registered source of that kind.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager{
    
    static List<AudioSource> sounds = new List<AudioSource>();
    static List<AudioSource> musics = new List<AudioSource>();

    public static bool isSoundOn(){
        return SoundPref.isSoundOn();
    }

    public static void setSoundOn(bool on){
        SoundPref.setSoundOn(on);
        UpdateSound();
    }

    static void UpdateSound(){
        // Unity's == treats destroyed objects as null, so sources destroyed since they were
        // registered are dropped here.
        sounds.RemoveAll(audioSource => audioSource == null);
        foreach(var sound in sounds){
            sound.volume = isSoundOn()?1f:0f;
        }
    }

    public static void addSound(AudioSource audioSource){
        sounds.Add(audioSource);
        audioSource.volume = isSoundOn()? 1f:0f;
    }

    public static bool isMusicOn(){
        return SoundPref.isMusicOn();
    }

    public static void setMusicOn(bool on){
        SoundPref.setMusicOn(on);
        UpdateMusic();
    }

    static void UpdateMusic(){
        musics.RemoveAll(audioSource => audioSource == null);
        foreach(var music in musics){
            music.volume = isMusicOn()?1f:0f;
        }
    }

    public static void addMusic(AudioSource audioSource){
        musics.Add(audioSource);
        audioSource.volume = isMusicOn()?1f:0f;
    }
}
