/*
 * Sends level completion to analytics as one string value; level 5 is sent as Completed_5.
 */
using Firebase.Analytics;

public static class AnFunction
{
	public static void levelComplete(int level, int starNumber, float time, int line, string stars)
    {
        FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Level_Complete, "Completed_" + level);
    }
}
