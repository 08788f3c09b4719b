using System;
using System.IO;
using UnityEngine;

public static class GlobalFunction {

    static string shareImagePath {
        get {
            return Path.Combine(Application.persistentDataPath, "share.png");
        }
    }

    /// <summary>
    /// Saves a screenshot to the share file; callers hide their panels for a frame first.
    /// </summary>
    public static void UpdateShareImage() {
        ScreenCapture.CaptureScreenshot(shareImagePath);
    }

    public static void shareImage() {
        Application.OpenURL(new Uri(shareImagePath).AbsoluteUri);
    }

    public static void rateGame() {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
