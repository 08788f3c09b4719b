/*
 * Loads an AudioClip from a path or URL and passes it, or null on failure, to a callback.
 * loadAudio runs the download on a temporary object kept across scene loads, and destroys that
 * object just before calling back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class StorageAudio {

    public static void loadAudio(String path, Action<AudioClip> onCompleted) {
        BlankBehaviour blankBehaviour = new GameObject("Storage Audio Loader").AddComponent<BlankBehaviour>();
        GameObject.DontDestroyOnLoad(blankBehaviour.gameObject);

        blankBehaviour.StartCoroutine(StorageAudio.loadAudioCoroutine(path, (AudioClip audioClip) => {
            GameObject.Destroy(blankBehaviour.gameObject);
            onCompleted(audioClip);
        }));
    }

    public static IEnumerator loadAudioCoroutine(string _path, Action<AudioClip> onCompleted) {
        String path = _path;
        {
            try {
                // A rooted file path becomes a file URI; text that Uri cannot parse is used as
                // given.
                path = (new Uri(path)).AbsoluteUri;
            }
            catch (Exception) { }
        }
        using (WWW www = new WWW(path)) {
            yield return www;
            AudioClip clip = null;
            // Empty data, a throwing decode or a zero-length clip all give null.
            if (www.bytes.Length != 0) {
                try {
                    clip = www.GetAudioClip();
                    if (clip.length == 0)
                        clip = null;
                } catch (Exception) { }
            }
            onCompleted(clip);
        }
    }
}
