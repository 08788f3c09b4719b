using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A line drawn on a UI canvas; UILine drives it like a LineRenderer. Points are in local
/// coordinates, kept in a serialized array so clones of a template keep them.
/// </summary>
public class UILineRenderer : MaskableGraphic {
    public float widthMultiplier = 1;
    public Vector2[] points = new Vector2[0];

    public int numPositions {
        get {
            return points.Length;
        }
        set {
            // Resizing keeps the points that are already there.
            Array.Resize(ref points, Mathf.Max(0, value));
        }
    }

    public Vector2 GetPosition(int index) {
        return points[index];
    }

    public void SetPosition(int index, Vector2 position) {
        points[index] = position;
    }
}
