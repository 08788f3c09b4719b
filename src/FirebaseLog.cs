/*
 * Forwards calls to Firebase Analytics LogEvent, unchanged, in one of three forms: an event name
 * with one typed parameter, with a parameter array, or with no parameters. Callers such as
 * AnFunction and ApplicationExitTracker pass names from FirebaseEventList.
 */
using Firebase.Analytics;

public static class FirebaseLog
{
    public static void Log(string name, string parameterName, string parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    public static void Log(string name, string parameterName, double parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    public static void Log(string name, string parameterName, long parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    public static void Log(string name, string parameterName, int parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }

    public static void Log(string name, params Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(name, parameters);
    }

    public static void Log(string name)
    {
        FirebaseAnalytics.LogEvent(name);
    }
}
