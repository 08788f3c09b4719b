/*
 * Gives the line code one interface over either a UILineRenderer or a LineRenderer on the same
 * object, preferring UILineRenderer whenever one is present. Both components are looked up
 * together on first use of either property and then cached. Point count, positions and width are
 * forwarded to whichever renderer exists, and length is the sum of 2D distances between
 * consecutive points.
 */
using UnityEngine;

public class UILine : MonoBehaviour
{
    bool initialized = false;

    UILineRenderer _uiline;
    LineRenderer _linerenderer;

    UILineRenderer uiline
    {
        get
        {
            if (!initialized)
            {
                _uiline = GetComponent<UILineRenderer>();
                _linerenderer = GetComponent<LineRenderer>();

                initialized = true;
            }

            return _uiline;
        }
    }

    LineRenderer linerenderer
    {
        get
        {
            if (!initialized)
            {
                _uiline = GetComponent<UILineRenderer>();
                _linerenderer = GetComponent<LineRenderer>();

                initialized = true;
            }

            return _linerenderer;
        }
    }

    public float widthMultiplier
    {
        get
        {
            // A LineRenderer's width is multiplied by a fixed factor; LinePhysics2D halves this
            // value for collider radii.
            return uiline != null ? uiline.widthMultiplier : linerenderer.widthMultiplier * 107;
        }
    }

    public int numPositions
    {
        get
        {
            return uiline != null ? uiline.numPositions : linerenderer.positionCount;
        }
        set
        {
            if (uiline != null)
            {
                uiline.numPositions = value;
            }
            else
            {
                linerenderer.positionCount = value;
            }
        }
    }

    public Vector2 GetPosition(int index)
    {
        if (uiline != null)
        {
            return uiline.GetPosition(index);
        }

        return linerenderer.GetPosition(index);
    }

    public void SetPosition(int index, Vector2 value)
    {
        if (uiline != null)
        {
            uiline.SetPosition(index, value);
        }
        else
        {
            linerenderer.SetPosition(index, value);
        }
    }


    /// <summary>
    /// Tiles the texture along the line with x scale = length / (aspect × width). Example: a 256×64
    /// texture with width 10 gives a tile 40 long, so a line of length 200 gets scale 5.
    /// </summary>
    public void UpdateRenderer()
    {
        if (uiline != null)
        {
            return;
        }
        float lineLength = getLineLegth();
        var material = linerenderer.material;
        var mainTexture = material.mainTexture;

        float weidthTime = (float)mainTexture.width / mainTexture.height * widthMultiplier;
        material.SetTextureScale("_MainTex", new Vector2(lineLength / weidthTime, 1));
    }

    /// <summary>
    /// Zero or one point gives 0. Example: points (0,0), (3,4) and (3,10) sum to 5 + 6 = 11.
    /// </summary>
    public float getLineLegth()
    {
        if (uiline != null)
        {
            float length = 0.0f;

            for (int i = 0; i < uiline.numPositions - 1; i++)
            {
                length += Vector2.Distance(uiline.GetPosition(i), uiline.GetPosition(i + 1));
            }

            return length;
        }

        float length2 = 0.0f;

        for (int i = 0; i < linerenderer.positionCount - 1; i++)
        {
            length2 += Vector2.Distance(linerenderer.GetPosition(i), linerenderer.GetPosition(i + 1));
        }

        return length2;
    }
}
