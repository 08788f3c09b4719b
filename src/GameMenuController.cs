/*
 * Shows the title or the play-life display according to StartMenuController.UsePlayLife, and loads
 * the start menu on request.
 */
using UnityEngine;

public class GameMenuController : MonoBehaviour {
    public Transform Title;
    public Transform PlayLife;
    void Start() {
        Title.gameObject.SetActive(!StartMenuController.UsePlayLife);
        PlayLife.gameObject.SetActive(StartMenuController.UsePlayLife);
    }

    public void toStartMenu() {
        SceneSwitch.loadStartMenu();
    }
}
