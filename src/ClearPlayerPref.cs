using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Firebase;
using Firebase.Analytics;
using Facebook.Unity;


public class ClearPlayerPref : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Erases every saved setting, sound and music included, then quits. Application.Quit does
    /// nothing in the editor.
    /// </summary>
    public void clearAllPlayerPref(){
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }
}
