/// <summary>
/// Holds the analytics event and parameter names used with FirebaseLog; they are public static
/// fields, so they can be reassigned at runtime.
/// </summary>
public static class FirebaseEventList
{
    public static string Event_Main = "Game";

    public static string Parameter_Leaving_Game = "Leaving_Game";
    public static string Parameter_Back_To_Menu = "Back_To_Menu";
    public static string Parameter_Reset_Level = "Reset_Level";
    public static string Parameter_Start_Level = "Start_Level";
    public static string Parameter_Level_Complete = "Level_Complete";
    public static string Parameter_Purchase = "Purchase";
    public static string Parameter_Buy_Coin = "Buy_Coin";
}
