/*
 * Routes multi-touch input to a pool of LinePhysics2D drawers so that several fingers can draw at
 * once. Start pre-creates prepareTouchs drawers and registers a handler that gives each new touch
 * the first drawer not currently drawing, creating a new one when all are busy. The touch's start,
 * drag and end callbacks convert screen positions into that drawer's local space through
 * Camera.main. They then call the matching drawer method, and drawer events are re-raised with the
 * drawer as argument. While the static stopLine counter is above zero, new touches are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class MultipleLineDrawController : MultipleTouchBehaviour
{
    [System.Serializable]
    public class LineEvent : UnityEvent<LinePhysics2D> { }

    /// <summary>
    /// Number of drawers created up front in Start.
    /// </summary>
    public int prepareTouchs;
    private LinePhysics2D prefab;

    private List<LinePhysics2D> drawers = new List<LinePhysics2D>();
    public static int stopLine = 0;

    public LineEvent onLineInit;
    public LineEvent onLineFinish;
    public LineEvent onNewLineCreated;

    void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        for (int i = drawers.Count; i < prepareTouchs; i++)
        {
            drawers.Add(generateNewDrawer());
        }

        multiTouchController.registerNewTouch = (newTouch) =>
        {
            // While any OverlapLineRegister is enabled, the touch gets no callbacks at all, so it
            // draws nothing even after the counter drops.
            if (stopLine > 0)
            {
                return;
            }

            var freeDrawer = drawers.Where((drawer) => !drawer.isLineDrawing()).FirstOrDefault();
            if (freeDrawer == null)
            {
                freeDrawer = generateNewDrawer();
                drawers.Add(freeDrawer);
            }

            // Starts as NaN, so the first drag compares unequal and wakes the drawer.
            Vector2 lastPosition = new Vector2(Single.NaN, Single.NaN);

            newTouch.onTouchStart = (touch) =>
            {
                Vector2 touchPosition = freeDrawer.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(touch));
                freeDrawer.touchStart(touchPosition);
            };

            newTouch.onDragging = (touch) =>
            {
                Vector2 touchPosition = freeDrawer.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(touch));
                // Only real movement wakes a sleeping line, so a finger held still does not keep
                // retrying the same point.
                if (lastPosition != touchPosition)
                {
                    freeDrawer.lineAwake();
                }
                freeDrawer.touchDrag(touchPosition);
                lastPosition = touchPosition;
            };

            newTouch.onTouchEnd = (touch) =>
            {
                Vector2 touchPosition = freeDrawer.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(touch));
                freeDrawer.touchEnd(touchPosition);
            };
        };
    }

    /// <summary>
    /// The template is the first LinePhysics2D child, found even if inactive and cached after that.
    /// Each copy's events are wired to re-raise with the copy as argument before it is activated.
    /// </summary>
    LinePhysics2D generateNewDrawer()
    {
        if (prefab == null)
        {
            prefab = this.GetComponentInChildren<LinePhysics2D>(true);
        }

        LinePhysics2D newDrawer = Instantiate(prefab, this.transform, false);
        newDrawer.onLineInit.AddListener(() => { onLineInit.Invoke(newDrawer); });
        newDrawer.onLineFinish.AddListener(() => { onLineFinish.Invoke(newDrawer); });
        newDrawer.onNewLineCreated.AddListener(() => { onNewLineCreated.Invoke(newDrawer); });
        newDrawer.gameObject.SetActive(true);

        return newDrawer;
    }

    /// <summary>
    /// Total number of kept lines across all drawers.
    /// </summary>
    public int linesCount()
    {
        return drawers.Aggregate(0, (result, drawer) => result + drawer.lines.Count);
    }

    /// <summary>
    /// Copies every kept line of otherLine into one new drawer. Each copy uses this drawer's
    /// template, the source's local pose and points, and goes through completeLine so it gets its
    /// mass and collider.
    /// </summary>
    public void cloneLines(MultipleLineDrawController otherLine)
    {
        var lines = otherLine.drawers.Aggregate(new List<UILine>(), (result, _drawer) => { result.AddRange(_drawer.lines); return result; }).ToArray();

        var drawer = generateNewDrawer();
        drawers.Add(drawer);
        foreach (var line in lines)
        {
            var newLine = Instantiate(drawer.linePrefab, drawer.transform, false);
            newLine.transform.localPosition = line.transform.localPosition;
            newLine.transform.localRotation = line.transform.localRotation;

            var len = line.numPositions;
            newLine.numPositions = len;

            for (int i = 0; i < len; i++)
            {
                newLine.SetPosition(i, line.GetPosition(i));
            }

            drawer.completeLine(newLine, newLine.getLineLegth());
            newLine.gameObject.SetActive(true);

            drawer.lines.Add(newLine);
        }
    }
}
