using UnityEngine;

/// <summary>
/// Marks the level map's indicator panel, which the map shows once it is ready.
/// </summary>
public class AnchorPanelController : MonoBehaviour {
}
