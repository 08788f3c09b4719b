using UnityEngine;

/// <summary>
/// An empty component, used as a host to run coroutines on.
/// </summary>
public class BlankBehaviour : MonoBehaviour {
}
