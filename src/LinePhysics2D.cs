/*
 * Turns one pointer's drag into a physics line. Per touch, touchStart, touchDrag and touchEnd are
 * called in that order, and the drag grows a UILine child one point at a time until the finger
 * lifts. While drawing, the line's Rigidbody2D is frozen. A CircleCollider2D end cap is swept
 * toward each new pointer position, so the tip stops just short of other colliders or slides along
 * them. Each accepted point rebuilds a PolygonCollider2D outline that feeds a CompositeCollider2D.
 * On release, lines shorter than minimumLineLength are destroyed; longer ones are unfrozen, given
 * mass in proportion to their length and kept in lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class LinePhysics2D : MonoBehaviour
{
    /// <summary>
    /// Raised by startLine once the new line object exists and holds its first positions.
    /// </summary>
    public UnityEvent onLineInit = new UnityEvent();
    /// <summary>
    /// Raised by finishLine whenever a drawing ends, whether the line was kept or destroyed.
    /// </summary>
    public UnityEvent onLineFinish = new UnityEvent();
    /// <summary>
    /// Raised only for kept lines.
    /// </summary>
    public UnityEvent onNewLineCreated = new UnityEvent();
    /// <summary>
    /// Compared in finishLine against the summed point distances, which are in this drawer's local
    /// units.
    /// </summary>
    public float minimumLineLength = 50f;
    /// <summary>
    /// Floor for the mass computed in completeLine; at the default of 0 the proportional mass is
    /// used unchanged.
    /// </summary>
    public float minimumLineMass;

    /// <summary>
    /// Holds every kept line of this drawer; linesCount and cloneLines in
    /// MultipleLineDrawController read it.
    /// </summary>
    [NonSerialized]
    public List<UILine> lines = new List<UILine>();

    /// <summary>
    /// Holds the template picked by the most recent read of linePrefab; it stays null until the
    /// first read.
    /// </summary>
    private UILine _linePrefab;
    private UILine[] _linesPrefab;

    /// <summary>
    /// lineHalfWidth, prefabLineLength and prefabLineMass are filled from the first template picked
    /// and reused for every later line.
    /// </summary>
    private float lineHalfWidth;
    private float prefabLineLength;
    private float prefabLineMass;

    /// <summary>
    /// Local point where the current touch began, or the latest blocked point while touchDrag is
    /// still looking for free space.
    /// </summary>
    private Vector2 startPosition;
    /// <summary>
    /// Holds the line under construction; null means no drawing is in progress, which isLineDrawing
    /// reports.
    /// </summary>
    private UILine drawingLine;
    /// <summary>
    /// Sits on the last point of drawingLine and is the shape that cast sweeps.
    /// </summary>
    private CircleCollider2D endCap;
    /// <summary>
    /// Set when drawLine cannot advance; drawLine then returns early until lineAwake clears it.
    /// </summary>
    private bool lineSleep;
    /// <summary>
    /// Passed to drawLine as boVien, which turns on the distanceBoVien minimum step and sliding
    /// along blocking surfaces.
    /// </summary>
    public bool useTight = true;
    /// <summary>
    /// Becomes false when a touch begins on a LineNonStartRegister collider, which stops touchDrag
    /// from starting a line for that touch.
    /// </summary>
    private bool initableLine = true;

    /// <summary>
    /// Gap kept between the tip and a hit surface; it is also the largest random shrink of the
    /// collider half width in widenPoints.
    /// </summary>
    private float distanceBySurface = 0.01f;
    /// <summary>
    /// Minimum step between points when boVien is true, and the longest slide along a surface in
    /// one call.
    /// </summary>
    private float distanceBoVien = 0.3f;

    public UILine linePrefab
    {
        // Each read picks a random child template, so successive lines can use different
        // templates, but only the first read fills the cached width, length and mass.
        get
        {
            var prefab = linesPrefab[UnityEngine.Random.Range(0, linesPrefab.Length)];

            if (_linePrefab == null)
            {
                lineHalfWidth = prefab.widthMultiplier / 2;
                prefabLineLength = prefab.getLineLegth();
                prefabLineMass = prefab.GetComponent<Rigidbody2D>().mass;
            }

            _linePrefab = prefab;
            return _linePrefab;
        }
    }

    /// <summary>
    /// The child UILine templates are found once, including inactive ones, and then cached.
    /// </summary>
    private UILine[] linesPrefab
    {
        get
        {
            if (_linesPrefab == null)
            {
                _linesPrefab = this.GetComponentsInChildren<UILine>(true);
            }
            return _linesPrefab;
        }
    }

    /// <summary>
    /// Reading linePrefab here fills the cached measurements before any touch arrives; the
    /// templates are then hidden so that only instantiated copies are visible.
    /// </summary>
    private void Awake()
    {
        var prefab = linePrefab;
        foreach (var l in linesPrefab)
        {
            l.gameObject.SetActive(false);
        }
    }

    void Start()
    {

    }

    public void touchStart(Vector2 mouseLocalPosition)
    {
        Vector2 worldPosition = transform.TransformPoint(mouseLocalPosition);

        // A touch that begins on a LineNonStartRegister collider disables line creation until the
        // next touchStart.
        if (isColliderOverlapPoint(transform.TransformPoint(mouseLocalPosition)))
        {
            initableLine = false;
            return;
        }

        initableLine = true;

        startPosition = mouseLocalPosition;
        // lineHalfWidth is in local units; multiplying by the x scale alone gives the world radius
        // for the overlap test.
        float worldFattness = transform.lossyScale.x * lineHalfWidth;

        // If a circle of half the line width does not fit here, no line starts yet, and touchDrag
        // retries from later positions.
        if (!isOverlapCollider(worldPosition, worldFattness))
        {
            startLine(new Vector2[] { mouseLocalPosition });
        }
    }

    public void touchDrag(Vector2 mouseLocalPosition)
    {
        Vector2 worldPosition = transform.TransformPoint(mouseLocalPosition);

        // With no line yet, each drag position is tested as a start point; once a line exists,
        // every position goes to drawLine.
        if (drawingLine == null)
        {
            if (initableLine)
            {
                float worldFattness = transform.lossyScale.x * lineHalfWidth;

                if (!isOverlapCollider(worldPosition, worldFattness))
                {
                    // The finger has moved into free space from a blocked start. A circle is cast
                    // from here back toward the start, and the line begins at the first contact
                    // centroid, so it starts beside the obstacle rather than inside it.
                    if (isOverlapCollider(transform.TransformPoint(startPosition), worldFattness))
                    {
                        var hitInfo = circleCast(worldPosition, worldFattness, transform.TransformPoint(startPosition));
                        if (hitInfo.transform != null)
                        {
                            startLine(new Vector2[] { transform.InverseTransformPoint(hitInfo.centroid), mouseLocalPosition });
                        }
                        else
                        {
                            startLine(new Vector2[] { mouseLocalPosition });
                        }
                    }
                    else
                    {
                        startLine(new Vector2[] { mouseLocalPosition });
                    }
                }
                else
                {
                    // Still blocked, so the start point follows the finger until it reaches free
                    // space.
                    startPosition = mouseLocalPosition;
                }
            }
        }
        else
        {
            drawLine(mouseLocalPosition, useTight);
        }
    }

    /// <summary>
    /// Only ends the current line; the final pointer position is not added.
    /// </summary>
    public void touchEnd(Vector2 mouseLocalPosition)
    {
        finishLine();
    }

    /// <summary>
    /// Returns early when a line is already being drawn, so one drawer never builds two lines at
    /// once.
    /// </summary>
    void startLine(Vector2[] positions)
    {
        if (drawingLine != null)
        {
            return;
        }

        // Parented with a zero local offset so that points in this drawer's local space can be
        // stored directly as line positions.
        drawingLine = Instantiate(linePrefab, this.transform, false);
        drawingLine.transform.localPosition = new Vector3(0, 0, 0);
        // Two circles of half the line width: one fixed at the first point, and endCap, which is
        // moved to each new last point.
        var collider = drawingLine.gameObject.AddComponent<CircleCollider2D>();
        endCap = drawingLine.gameObject.AddComponent<CircleCollider2D>();

        collider.radius = drawingLine.widthMultiplier / 2;
        collider.offset = positions[0];

        endCap.radius = drawingLine.widthMultiplier / 2;
        endCap.offset = positions[positions.Length - 1];

        // Frozen while drawing so that gravity and contacts cannot move the line before
        // completeLine releases it.
        drawingLine.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezePosition;
        drawingLine.gameObject.SetActive(true);

        drawingLine.numPositions = positions.Length;
        for (int i = 0; i < positions.Length; i++)
        {
            drawingLine.SetPosition(i, positions[i]);
        }
        // Recomputes texture tiling for LineRenderer-backed lines; lines backed by UILineRenderer
        // ignore the call.
        drawingLine.UpdateRenderer();

        onLineInit.Invoke();
    }

    /// <summary>
    /// Clears lineSleep; the controller calls it whenever the pointer position changes.
    /// </summary>
    public void lineAwake()
    {
        lineSleep = false;
    }

    /// <summary>
    /// Tries to extend the line toward position, given in local space, and returns true only when a
    /// point was appended. The recursive slide call passes boVien as false, and both branches that
    /// recurse or sleep need boVien to be true, so recursion is at most one level deep.
    /// </summary>
    bool drawLine(Vector2 position, bool boVien = true)
    {
        if (drawingLine == null || lineSleep)
        {
            return false;
        }

        Vector2 worldPoint = transform.TransformPoint(position);
        // Sweeps the end cap from its current centre to the target; a hit with a null transform
        // means nothing is in the way.
        RaycastHit2D hitInfo = cast(endCap, worldPoint);

        bool hasNewPosition = false;
        if (hitInfo.transform == null)
        {
            Vector2 nextPosition = position;
            // Free path: a point is added only after a move of at least distanceBoVien, or 0.01
            // without boVien. A shorter move in boVien mode puts the line to sleep until the
            // pointer moves again.
            if ((nextPosition - endCap.offset).magnitude >= (boVien ? distanceBoVien : 0.01f))
            {
                drawingLine.numPositions++;
                drawingLine.SetPosition(drawingLine.numPositions - 1, nextPosition);
                drawingLine.UpdateRenderer();

                // While the game is paused, the outline is not rebuilt for each point;
                // completeLine rebuilds it when the line finishes.
                if (Time.timeScale != 0)
                {
                    addPolygonCollider(drawingLine.transform);
                }

                // Keeping endCap.offset on the last point makes the next cast start from the
                // line's tip.
                endCap.offset = nextPosition;
                hasNewPosition = true;
            }
            else if (boVien)
            {
                lineSleep = true;
            }
        }
        else
        {
            // Blocked path: the hit centroid plus the end cap's offset, taken as a world vector,
            // becomes the target. clampBySurface then pulls the point back by distanceBySurface
            // along the normal, so the tip stays just off the surface.
            Vector2 tangentWorldPosition = transform.TransformVector(endCap.offset);
            var closestSurfaceWorldPoint = hitInfo.centroid + tangentWorldPosition;

            Vector2 lineEndWorldPoint = transform.TransformPoint(endCap.offset);
            var nextWorldPoint = clampBySurface(lineEndWorldPoint, closestSurfaceWorldPoint, hitInfo.normal, distanceBySurface);
            Vector2 nextPosition = transform.InverseTransformPoint(nextWorldPoint);

            // Only a move longer than 0.01 is recorded; a shorter one means the tip already rests
            // against the surface.
            if ((nextPosition - endCap.offset).magnitude > 0.01f)
            {
                drawingLine.numPositions++;
                drawingLine.SetPosition(drawingLine.numPositions - 1, nextPosition);
                drawingLine.UpdateRenderer();
                endCap.offset = nextPosition;

                if (Time.timeScale != 0)
                {
                    addPolygonCollider(drawingLine.transform);
                }

                hasNewPosition = true;
            }
            else if (boVien)
            {
                // The tip cannot advance, so in boVien mode it tries to slide: the pointer's
                // offset from the tip is projected onto the surface tangent, and the tip moves
                // along that tangent.
                Vector2 backwardVector = worldPoint - lineEndWorldPoint;
                float backwardVectorAngle = vector2ToAngle(backwardVector);
                float normalVectorAngle = vector2ToAngle(-hitInfo.normal);
                
                // 90° minus the offset's angle from the inward normal, wrapped to [0, 360). It
                // falls in 0..180 only when the offset points into the surface, and its cosine
                // then gives the offset's share along the tangent.
                float angle = normalizedAngle(90f - (backwardVectorAngle - normalVectorAngle));
                
                if (Mathf.Abs(angle) <= 180.0f)
                {
                    // Example: normal (0,1) and offset (1,-1) give 315 − 270 = 45 and angle 45, so
                    // ax ≈ 1.41 × 0.71 = 1, which is clamped to 0.3 with its sign kept.
                    float ax = backwardVector.magnitude * Mathf.Cos(angle * Mathf.Deg2Rad);
                    ax = laydau(ax) * Mathf.Min(distanceBoVien, Mathf.Abs(ax));

                    // The normal turned 90° clockwise; for normal (0,1) this gives (1,0), so the
                    // example above slides 0.3 toward +x.
                    Vector2 newVector = Quaternion.Euler(0, 0, -90) * hitInfo.normal;

                    Vector2 worldPosition = lineEndWorldPoint + newVector.normalized * ax;
                    // The slide point goes back through drawLine without boVien, so it passes the
                    // same cast and clamp; if even that adds no point, the line sleeps.
                    bool hasVectorInMap = drawLine(transform.InverseTransformPoint(worldPosition), false);
                    if(!hasVectorInMap)
                    {
                        lineSleep = true;
                    }
                }
            }
        }

        return hasNewPosition;
    }
    /// <summary>
    /// Wraps any angle into [0, 360). C# % keeps the sign of the dividend, so −30 stays −30 and
    /// then becomes 330.
    /// </summary>
    private float normalizedAngle(float angle)
    {
        float r0 = angle % 360;
        if(r0 < 0)
        {
            r0 += 360;
        }
        return r0;
    }
    /// <summary>
    /// Ends the current drawing. drawingLine is cleared before onLineFinish is raised, so listeners
    /// already see isLineDrawing() as false.
    /// </summary>
    void finishLine()
    {
        if (drawingLine == null)
        {
            return;
        }

        var lineLength = drawingLine.getLineLegth();
        if (lineLength < minimumLineLength)
        {
            Destroy(drawingLine.gameObject);
        }
        else
        {
            completeLine(drawingLine, lineLength);
            // onNewLineCreated fires before the Add, so a listener that counts lines does not yet
            // see this one.
            onNewLineCreated.Invoke();
            lines.Add(drawingLine);
        }

        drawingLine = null;
        onLineFinish.Invoke();
    }

    public void completeLine(UILine line, float lineLength)
    {
        var body = line.GetComponent<Rigidbody2D>();
        body.constraints = RigidbodyConstraints2D.None;

        body.mass = Mathf.Max(prefabLineMass * (lineLength / prefabLineLength), minimumLineMass);

        // A final outline rebuild, which also covers points added while the game was paused.
        addPolygonCollider(line.transform);
    }

    public bool isLineDrawing()
    {
        return drawingLine != null;
    }

    /// <summary>
    /// Sweeps coll along the straight path to worldPoint, skipping colliders on the same body, and
    /// returns the first result not under a LineIgnoreRegister; at most 20 results are examined.
    /// </summary>
    RaycastHit2D cast(CircleCollider2D coll, Vector2 worldPoint)
    {
        Vector2 endCapWorldPosition = coll.transform.TransformPoint(coll.offset);
        RaycastHit2D[] results = new RaycastHit2D[20];
        Vector2 vec = worldPoint - endCapWorldPosition;

        int contacts = coll.Cast(vec, results, vec.magnitude, true);
        for (int i = 0; i < contacts; i++)
        {
            if (results[i].collider.GetComponentInParent<LineIgnoreRegister>() == null)
            {
                return results[i];
            }
        }

        return new RaycastHit2D();
    }

    /// <summary>
    /// Applies the same LineIgnoreRegister filter to a free circle swept from worldPos to dest;
    /// touchDrag uses it to find where free space meets a blocked start.
    /// </summary>
    RaycastHit2D circleCast(Vector2 worldPos, float radius, Vector2 dest)
    {
        Vector2 vec = dest - worldPos;
        RaycastHit2D[] results = Physics2D.CircleCastAll(worldPos, radius, vec, vec.magnitude);
        foreach (var hit in results)
        {
            if (hit.collider.GetComponentInParent<LineIgnoreRegister>() == null)
            {
                return hit;
            }
        }

        return new RaycastHit2D();
    }

    /// <summary>
    /// Moves from start toward end but stops short, so that the remaining gap to end along normal
    /// equals distance. Example: start (0,0), end (0,1), normal (0,1) and distance 0.01 give
    /// (0,0.99). If the move's normal component is already within distance, start is returned
    /// unchanged.
    /// </summary>
    Vector2 clampBySurface(Vector2 start, Vector2 end, Vector2 normal, float distance)
    {
        var vector = end - start;

        var angle = Vector2.Angle(vector, normal);
        var projectedMagnitude = Mathf.Abs(vector.magnitude * Mathf.Cos(angle * Mathf.Deg2Rad));

        if (projectedMagnitude <= distance)
        {
            return start;
        }

        var percent = Mathf.Min(1f, distance / projectedMagnitude);
        return Vector2.Lerp(start, end, 1f - percent);
    }

    /// <summary>
    /// Overlap test done as a circle cast over a tiny distance; any hit collider not under a
    /// LineIgnoreRegister counts.
    /// </summary>
    bool isOverlapCollider(Vector2 worldPosition, float radius)
    {
        var results = Physics2D.CircleCastAll(worldPosition, radius, new Vector2(0.0f, 1.0f), 0.0001f);
        foreach (var result in results)
        {
            if (result.collider.GetComponentInParent<LineIgnoreRegister>() == null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when the point lies inside any collider that has a LineNonStartRegister on itself or a
    /// parent.
    /// </summary>
    bool isColliderOverlapPoint(Vector2 worldPosition)
    {
        var results = Physics2D.OverlapPointAll(worldPosition);
        foreach (var result in results)
        {
            if (result.GetComponentInParent<LineNonStartRegister>() != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Makes sure the line has a synchronous, polygon-type CompositeCollider2D, then replaces the
    /// PolygonCollider2D path with the widened outline of the current points. With fewer than two
    /// points, only the composite is ensured.
    /// </summary>
    public void addPolygonCollider(Transform transform)
    {
        var comp = transform.gameObject.GetComponent<CompositeCollider2D>();
        if (comp == null)
        {
            comp = transform.gameObject.AddComponent<CompositeCollider2D>();
            comp.geometryType = CompositeCollider2D.GeometryType.Polygons;
            comp.generationType = CompositeCollider2D.GenerationType.Synchronous;
        }

        var line = transform.GetComponent<UILine>();
        if (line == null || line.numPositions <= 1)
        {
            return;
        }

        PolygonCollider2D coll = transform.gameObject.GetComponent<PolygonCollider2D>();

        if (coll == null)
        {
            coll = transform.gameObject.AddComponent<PolygonCollider2D>();
        }

        // Only the polygon feeds the composite; the two circle colliders stay separate shapes.
        if (!coll.usedByComposite)
        {
            coll.usedByComposite = true;
        }

        Vector2[] points = widenPoints(line, line.widthMultiplier / 2);
        coll.SetPath(0, points);
    }

    /// <summary>
    /// Builds a closed outline around the polyline. One side is written forward from the start of
    /// the array and the other backward from its end, so the path runs out along one side and back
    /// along the other. For 3 points the array holds 8: segment 1 writes [0],[1] and [7],[6], and
    /// segment 2 writes [2],[3] and [5],[4].
    /// </summary>
    Vector2[] widenPoints(UILine line, float collThickness)
    {
        int vertexCount = (line.numPositions * 2) - 2;
        Vector2[] points = new Vector2[vertexCount * 2];

        int count = 0;
        int reverseCount = points.Length - 1;
        for (int i = 1; i < line.numPositions; i++)
        {
            Vector2 p1 = line.GetPosition(i - 1);
            Vector2 p2 = line.GetPosition(i);

            // Perpendicular to the segment, pointing 90° counterclockwise, with a length of the
            // half width minus a random amount up to distanceBySurface.
            Vector2 norm = new Vector2(p1.y - p2.y, p2.x - p1.x).normalized * (collThickness - UnityEngine.Random.Range(0, distanceBySurface));

            Vector2 v0 = p1 + norm;
            Vector2 v1 = p2 + norm;
            Vector2 v2 = p1 - norm;
            Vector2 v3 = p2 - norm;

            points[count] = v0;
            points[count + 1] = v1;
            points[reverseCount - count] = v2;
            points[reverseCount - (count + 1)] = v3;

            count += 2;
        }

        return points;
    }

    /// <summary>
    /// True when str equals an entry of strs; a null array yields false.
    /// </summary>
    private bool isExist(string str, string[] strs)
    {
        if (strs == null) return false;
        for (int i = 0; i < strs.Length; i++)
        {
            if (str.Equals(strs[i]))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the counterclockwise angle from +x in [0, 360). Atan2(x, y) gives the clockwise
    /// bearing from +y, the x &lt; 0 branch moves it into [180, 360), and taking 90 minus it
    /// changes the reference axis. Examples: (0,1) gives 90, and (−1,0) gives 180.
    /// </summary>
    private float vector2ToAngle(Vector2 p_vector2)
    {
        float result;
        if (p_vector2.x < 0)
        {
            result = 360 - (Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg * -1);
        }
        else
        {
            result = Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
        }

        result -= 90;
        result = -result; //Lật chiều magnitude

        if (result >= 360)
        {
            result -= 360;
        }

        if (result < 0)
        {
            result += 360;
        }

        return result;
    }

    /// <summary>
    /// Returns the sign of param as ±1, with zero counted as positive so that ax always keeps a
    /// direction.
    /// </summary>
    private int laydau(float param)
    {
        return param >= 0 ? 1 : -1;
    }
}
