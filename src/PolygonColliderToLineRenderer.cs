/*
 * In the editor, copies the points of the EdgeCollider2D on this object into the LineRenderer, so
 * the line traces the collider.
 */
using System.Linq;
using UnityEngine;

public class PolygonColliderToLineRenderer : MonoBehaviour
{
    public bool update;

	// Use this for initialization
	void Start () {

	}

    /// <summary>
    /// OnValidate runs when inspector values change. The copy only happens while the component is
    /// enabled and both components are present.
    /// </summary>
    private void OnValidate()
    {
        if (!enabled) return;
        EdgeCollider2D polyCollider = GetComponent<EdgeCollider2D>();
        LineRenderer lineRenderer = GetComponent<LineRenderer>();
        if (polyCollider != null && lineRenderer != null)
        {
            lineRenderer.positionCount = polyCollider.points.Length;
            // Each 2D point gets z = 0.
            lineRenderer.SetPositions(polyCollider.points.Select(point => new Vector3(point.x, point.y, 0)).ToArray());
        }
    }
}
