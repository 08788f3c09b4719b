using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Created once by init on a persistent object; Firebase setup waits for the dependency check to
/// succeed.
/// </summary>
public class FirebaseAnalysticController : MonoBehaviour
{
    static bool initialized;

    static string _randomUserID;
    static string usernameKey = "userID";

    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    // When the app starts, check to make sure that we have
    // the required dependencies to use Firebase, and if not,
    // add them if possible.
    void Start() {
        // Touched early so the ID is created and saved on the main thread.
        string id = randomUserID;
      // ContinueWith may run off Unity's main thread, so the callback should not call
      // main-thread-only Unity APIs.
      Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
        dependencyStatus = task.Result;
        if (dependencyStatus == Firebase.DependencyStatus.Available) {
          InitializeFirebase();
        } else {
          Debug.LogError(
            "Could not resolve all Firebase dependencies: " + dependencyStatus);
        }
      });
    }

    public static void init()
    {
        if (initialized) return;
        // Set before creating the object, so a repeated call cannot add a second controller.
        initialized = true;
        var firebase = new GameObject("Firebase Analystic").AddComponent<FirebaseAnalysticController>();
        DontDestroyOnLoad(firebase.gameObject);
    }

    void InitializeFirebase()
    {
        // Set whether analytics collection is enabled.
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        
        
        // Set user ID.
        Debug.Log("Set user properties.");
        // Set the user's sign up method.
        FirebaseAnalytics.SetUserProperty(
          FirebaseAnalytics.UserPropertySignUpMethod,
          "Google");
        // Set the user ID.
        FirebaseAnalytics.SetUserId(randomUserID);
    }

    /// <summary>
    /// Twelve chars from A-Z and 0-9, generated once and saved in PlayerPrefs; an empty stored
    /// value counts as missing.
    /// </summary>
    public static string randomUserID
    {
        get
        {
            if (_randomUserID == null)
            {
                _randomUserID = PlayerPrefs.GetString(usernameKey, null);
            }

            if (_randomUserID == null || _randomUserID.Length == 0)
            {
                _randomUserID = new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 12).Select(s => s[UnityEngine.Random.Range(0, s.Length)]).ToArray());
                PlayerPrefs.SetString(usernameKey, _randomUserID);
                PlayerPrefs.Save();
            }

            return _randomUserID;
        }
    }
}
