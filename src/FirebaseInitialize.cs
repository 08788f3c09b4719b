/*
 * Requests the one-time creation of the persistent analytics controller when this object starts.
 */
using UnityEngine;

public class FirebaseInitialize : MonoBehaviour
{
    private void Start()
    {
        FirebaseAnalysticController.init();
    }
}
