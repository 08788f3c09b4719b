/*
 * Stores the last claim as a string of seconds (UTC ticks divided by ten million) and reports
 * seconds elapsed since then.
 */
using UnityEngine;

public static class FreeCoinPref
{
    const string key = "freeCoin";

    public static float getTime()
    {
        double currentTime = System.DateTime.UtcNow.Ticks / 10000000.0;
        double previousTime;
        // A missing or unparseable value counts from zero, making elapsed time huge, so the reward
        // shows as available.
        if (!double.TryParse(PlayerPrefs.GetString(key, string.Empty), out previousTime))
        {
            previousTime = 0;
        }
        return (float)(currentTime - previousTime);
    }

    public static void resetTime()
    {
        double currentTime = System.DateTime.UtcNow.Ticks / 10000000.0;
        PlayerPrefs.SetString(key, currentTime.ToString());
        PlayerPrefs.Save();
    }
}
