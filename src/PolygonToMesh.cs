/*
 * Builds a renderable mesh from this object's PolygonCollider2D outline. UpdateMesh runs in Awake
 * and, in the editor, on every inspector change. It triangulates the collider points with
 * Triangulator, places them at z = 0, derives UVs from position, and assigns the mesh to a
 * MeshRenderer and MeshFilter, adding them if absent. A LineRenderer, if present, receives the
 * same outline. Triangulator clips ears: it orders the vertices counterclockwise, then repeatedly
 * cuts off a convex corner with no other vertex inside and removes its tip, until three vertices
 * remain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PolygonToMesh : MonoBehaviour
{
    public float[] textureScale = { 1.3157895f };
    public Material material;
    public bool validate;

    void Awake()
    {
        UpdateMesh();
    }

    void OnValidate()
    {
        if (Application.isEditor)
        {
            UpdateMesh();
        }
    }

    public void UpdateMesh()
    {
        var Collider = gameObject.GetComponent<PolygonCollider2D>();
        var vectors = Collider.points;

        var Tris = new Triangulator(vectors);
        var indices = Tris.Triangulate();

        var vertices3D = new Vector3[vectors.Length];
        for (int i = 0; i < vertices3D.Length; i++)
        {
            vertices3D[i] = new Vector3(vectors[i].x, vectors[i].y, 0);
        }

        // The UV scale is the product of the reciprocals of all textureScale entries, floored at
        // 0.001. The default 1.3157895 gives about 0.76, entries {2, 4} give 0.5 × 0.25 = 0.125,
        // and an empty array gives 1.
        var polygonTextureScale = Mathf.Max(textureScale.Aggregate(1f, (result, value) => result * (1 / value)), 0.001f);
        Mesh msh = new Mesh();
        msh.vertices = vertices3D;
        msh.triangles = indices;
        // UVs are planar: each vertex's x and y are multiplied by the scale, so the texture
        // repeats every 1/scale units whatever the polygon's shape.
        msh.uv = vertices3D.Select(vertice => new Vector2(vertice.x * polygonTextureScale, vertice.y * polygonTextureScale)).ToArray();
        msh.RecalculateNormals();
        msh.RecalculateTangents();
        msh.RecalculateBounds();

        var MeshRenderer = gameObject.GetComponent<MeshRenderer>();
        if (MeshRenderer == null)
            MeshRenderer = gameObject.AddComponent<MeshRenderer>();
        MeshRenderer.material = material;

        var MeshFilter = gameObject.GetComponent<MeshFilter>();
        if (MeshFilter == null)
            MeshFilter = gameObject.AddComponent<MeshFilter>();
        MeshFilter.mesh = msh;

        var LineRenderer = gameObject.GetComponent<LineRenderer>();
        if (LineRenderer != null)
        {
            LineRenderer.positionCount = Collider.points.Length;
            // The outline copies the collider points in the same order, placed at z = 0.
            LineRenderer.SetPositions(Collider.points.Select(point => new Vector3(point.x, point.y, 0)).ToArray());
        }
    }
}

public class Triangulator
{
    private List<Vector2> m_points = new List<Vector2>();

    public Triangulator(Vector2[] points)
    {
        m_points = new List<Vector2>(points);
    }

    public int[] Triangulate()
    {
        List<int> indices = new List<int>();

        int n = m_points.Count;
        // Fewer than three points cannot form a triangle, so an empty index array is returned.
        if (n < 3)
            return indices.ToArray();

        int[] V = new int[n];
        // V maps working positions to point indices. When the signed area is not positive, the
        // order is reversed so the working polygon runs counterclockwise, which the convexity test
        // in Snip and the InsideTriangle test rely on.
        if (Area() > 0)
        {
            for (int v = 0; v < n; v++)
                V[v] = v;
        }
        else
        {
            for (int v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }

        int nv = n;
        // This bounds the search. If 2 × nv corners are tried in a row without clipping an ear, as
        // with self-intersecting or degenerate input, the method stops and returns the triangles
        // found so far.
        int count = 2 * nv;
        for (int m = 0, v = nv - 1; nv > 2;)
        {
            if ((count--) <= 0)
                return indices.ToArray();

            // u, v and w are three consecutive working positions, each wrapping to 0 past the end.
            // Because u starts from the previous v, the candidate corner moves one step around the
            // polygon on each pass.
            int u = v;
            if (nv <= u)
                u = 0;
            v = u + 1;
            if (nv <= v)
                v = 0;
            int w = v + 1;
            if (nv <= w)
                w = 0;

            if (Snip(u, v, w, nv, V))
            {
                int a, b, c, s, t;
                a = V[u];
                b = V[v];
                c = V[w];
                indices.Add(a);
                indices.Add(b);
                indices.Add(c);
                m++;
                // Removing the ear tip shifts the later entries left. The counter then resets
                // because the smaller polygon can have new ears. A simple polygon of n points
                // yields n − 2 triangles.
                for (s = v, t = v + 1; t < nv; s++, t++)
                    V[s] = V[t];
                nv--;
                count = 2 * nv;
            }
        }

        // Reversing the whole list turns each counterclockwise triple clockwise, which is the
        // winding Unity renders as front-facing under default culling.
        indices.Reverse();
        return indices.ToArray();
    }

    private float Area()
    {
        int n = m_points.Count;
        float A = 0.0f;
        // This is the shoelace formula, with p trailing q by one so the last-to-first edge is
        // included. The square (0,0),(1,0),(1,1),(0,1) sums to 0 + 0 + 1 + 1 = 2, which halves to
        // an area of 1; a positive result means counterclockwise.
        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = m_points[p];
            Vector2 qval = m_points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
        return (A * 0.5f);
    }

    private bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;
        {
            Vector2 A = m_points[V[u]];
            Vector2 B = m_points[V[v]];
            Vector2 C = m_points[V[w]];
            // The cross product of AB and AC must be positive for a convex, left-turning corner.
            // Reflex corners, and near-collinear ones below Mathf.Epsilon, are rejected.
            if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
                return false;
            // A corner is an ear only if no other remaining vertex lies inside or on its triangle.
            for (p = 0; p < n; p++)
            {
                if ((p == u) || (p == v) || (p == w))
                    continue;

                Vector2 P = m_points[V[p]];

                if (InsideTriangle(A, B, C, P))
                    return false;
            }
        }
        return true;
    }

    private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // For a counterclockwise triangle, P is inside when it lies left of or on all three edges.
        // Zero cross products count, so a vertex lying on an edge also blocks the ear.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
