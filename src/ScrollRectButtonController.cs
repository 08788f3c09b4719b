/*
 * Snaps a horizontal ScrollRect so that one content child sits at the viewport centre, driven by
 * the Left and Right buttons and by drag release. Centring picks the child whose world-space
 * midpoint is nearest the viewport midpoint. An iTween MoveBy then shifts the content by the
 * remaining x distance. On drag end, it projects how far the fling would carry and snaps to the
 * child nearest that spot, or steps one child for a quick flick. Running tweens are destroyed
 * before each new move or drag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectButtonController : MonoBehaviour {
    public ScrollRect scrollRect;

    private ScrollRectDrag dragListener;

    private Button next;
    private Button back;

    /// <summary>
    /// Deceleration used both to estimate the fling time and the distance travelled in onEndDrag.
    /// </summary>
    public float slowDownSpeed = 13000;

    public float buttonMoveTime = 0.25f;
    public float dragStandardSpeed = 2500;
    public float dragMaximumTime = 0.8f;

    /// <summary>
    /// Keeps the snapped child at least this many children away from either end of the content.
    /// </summary>
    public int clampIndex = 0;

    /// <summary>
    /// A drag counts as a quick flick when it lasts at most fastDragTime seconds and reaches at
    /// least fastDragVelocity speed.
    /// </summary>
    public float fastDragTime = 0.1f;
    public float fastDragVelocity = 500;

    private float beginDragTime = 0;

    /// <summary>
    /// Index of the centred child when the drag began, used to detect a flick that did not pass a
    /// child.
    /// </summary>
    private int startChildID = 0;

    void Start() {
        if (scrollRect == null) {
            // GetComponentInParent also searches this object itself, and the extra GetComponent
            // returns that same ScrollRect.
            scrollRect = GetComponentInParent<ScrollRect>().GetComponent<ScrollRect>();
        }
        dragListener = scrollRect.GetComponent<ScrollRectDrag>();
        // The drag relay is added when it is missing, so the drag callbacks below always have a
        // source.
        if (dragListener == null) {
            dragListener = scrollRect.gameObject.AddComponent<ScrollRectDrag>();
        }
        dragListener.onBeginDrag.AddListener(onBeginDrag);
        dragListener.onEndDrag.AddListener(onEndDrag);
        // Expects child objects named Right and Left, each carrying a Button.
        next = transform.Find("Right").GetComponent<Button>();
        next.onClick.AddListener(()=> { nextContent(1);});
        back = transform.Find("Left").GetComponent<Button>();
        back.onClick.AddListener(() => { nextContent(-1); });
    }

    public RectTransform getMidChild() {
        return getChild(0);
    }

    /// <summary>
    /// Returns the child whose midpoint x, shifted by deviation, lies nearest the viewport centre.
    /// When i is 0 the minimum is seeded, so earlier children win ties and null comes back only for
    /// empty content. Example: centre x is 0, children sit at -200, 0 and 200, and deviation is
    /// 150. The distances are 350, 150 and -50, so the third child is picked.
    /// </summary>
    public RectTransform getChild(float deviation) {
        Vector2 scrollRectMid = getCenterPosition();
        float minDistance = 0;
        RectTransform child = null;

        for (int i = 0; i < scrollRect.content.childCount; i++) {
            RectTransform _child = scrollRect.content.GetChild(i).GetComponent<RectTransform>();
            Vector2 childMid = getMidPosition(_child);
            float distance = (scrollRectMid - childMid).x + deviation;
            if (i == 0 || Mathf.Abs(distance) < minDistance) {
                minDistance = Mathf.Abs(distance);
                child = _child;
            }
        }

        return child;
    }

    /// <summary>
    /// Returns the sibling index of child within the content, or -1 when it is not a direct child.
    /// </summary>
    private int childID(RectTransform child) {
        for (int i = 0; i < scrollRect.content.childCount; i++) {
            if (scrollRect.content.GetChild(i) == child.transform) {
                return i;
            }
        }
        return -1;
    }

    public void setMidChild(int _id, float duration) {

        // The index is first limited to 0 through childCount, then clampIndex pulls it inward.
        // Example: 5 children and clampIndex 1. An _id of 0 becomes 1, and an _id of 4 gives
        // 5-1-4=0, which is below 1, so it becomes 3.
        int validID = Mathf.Min(Mathf.Max(0,_id), scrollRect.content.childCount);

        if (validID < clampIndex) {
            validID = clampIndex;
        } else if (scrollRect.content.childCount - 1 - validID < clampIndex) {
            validID = scrollRect.content.childCount - clampIndex - 1;
        }

        // Stops the ScrollRect's inertia and any earlier tween, so only the new MoveBy moves the
        // content.
        scrollRect.StopMovement();
        stopiTween();
        RectTransform target = scrollRect.content.GetChild(validID).GetComponent<RectTransform>();
        Vector2 scrollRectMid = getCenterPosition();
        Vector2 child2Mid = getMidPosition(target);
        float distanceX = (scrollRectMid - child2Mid).x;

        // Moving the content by the world-space gap between the target's midpoint and the viewport
        // centre lands the target at the centre.
        iTween.MoveBy(scrollRect.content.gameObject, iTween.Hash("x", distanceX, "easeType", "easeOutExpo", "time", duration));
    }

    public void nextContent(int plus) {
        // Steps relative to whichever child is centred now, so repeated clicks advance one child
        // each time.
        int _id = childID(getMidChild()) + plus;
        setMidChild(_id, buttonMoveTime);
    }

    public Vector2 getCenterPosition() {
        // World-space position of the viewport rect's centre.
        return scrollRect.transform.TransformPoint(scrollRect.transform.GetComponent<RectTransform>().rect.center);
    }

    private Vector2 getMidPosition(RectTransform transform) {
        // World-space midpoint of the given rect.
        return transform.TransformPoint(transform.rect.min + (transform.rect.max - transform.rect.min) / 2);
    }

    private void onBeginDrag() {
        beginDragTime = Time.time;
        stopiTween();
        // Records when the drag started and which child was centred at that moment, after
        // cancelling any snap in progress.
        startChildID = childID(getChild(0));
    }

    private void onEndDrag() {
        float scrollSpeed = scrollRect.velocity.x;
        float pressDuration = Time.time - beginDragTime;
        // Fling time is |speed| to the power 0.2, divided by slowDownSpeed. Example: a speed of
        // -3125 gives 5/13000, about 0.00038 s. totalDrag then comes to about -1.2 + 0.001,
        // roughly -1.2 units.
        float dragTime = Mathf.Abs(Mathf.Pow(Mathf.Abs(scrollSpeed), 0.2f) / slowDownSpeed);
        float totalDrag = scrollSpeed * dragTime + (slowDownSpeed * dragTime * dragTime / 2 );

        scrollRect.StopMovement();
        stopiTween();

        float duration = dragMaximumTime;

        // Passing the negated projection makes getChild pick the child nearest to where the fling
        // would have stopped.
        int childID2Before = childID(getChild(-totalDrag));
        // On a short, fast flick that did not reach another child, the snap steps one index.
        // Negative x velocity moves to the next child and positive x velocity moves to the
        // previous one.
        if (pressDuration <= fastDragTime && Mathf.Abs(scrollSpeed) >= fastDragVelocity && startChildID == childID2Before) {
            setMidChild(startChildID + (scrollSpeed < 0 ? 1 : -1), duration);
        } else {
            setMidChild(childID2Before, duration);
        }
    }

    private void stopiTween() {
        // Removing every iTween component on the content cancels all tweens running on it.
        foreach (iTween component in scrollRect.content.GetComponents<iTween>()) {
            Destroy(component);
        }
    }
}
