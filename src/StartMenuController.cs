using UnityEngine;

public class StartMenuController : MonoBehaviour {
    /// <summary>
    /// Whether levels cost lives; the life system and its views are used only when this is on.
    /// </summary>
    public static bool UsePlayLife = true;
}
