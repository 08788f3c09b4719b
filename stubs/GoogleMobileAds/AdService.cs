// Stand-in for the Google Mobile Ads SDK: the fake ad network behind the ad classes, with the switches a test may set.
using System;

namespace GoogleMobileAds.Api
{
    public static class AdService
    {
        // When true, every load fails with "No fill".
        public static bool loadsFail;

        // When true, a rewarded video is closed before its reward is given.
        public static bool closeEarly;

        internal static void Raise<T>(object ad, EventHandler<T> handler, T args, string line)
        {
            UnityEngine.Debug.Log("[ads] " + line);
            if (handler != null)
            {
                handler(ad, args);
            }
        }

        // The ad is marked before the event is raised, so a handler may load or show again.
        internal static void Load(object ad, string kind, ref bool loaded,
            EventHandler<EventArgs> onLoaded, EventHandler<AdFailedToLoadEventArgs> onFailed)
        {
            loaded = !loadsFail;
            if (loaded)
            {
                Raise(ad, onLoaded, EventArgs.Empty, kind + " loaded");
            }
            else
            {
                Raise(ad, onFailed, new AdFailedToLoadEventArgs { Message = "No fill" }, kind + " failed to load: No fill");
            }
        }
    }
}
