/*
 * Scales each content child of this object's ScrollRect by its horizontal distance from the
 * viewport centre, so children further out appear smaller. Sizes are recomputed on every scroll
 * change. They are also recomputed when any child's ContentDimensionChangeCallBack fires; Start
 * adds one to each child present at that time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectChildScale : MonoBehaviour {
    private ScrollRect scrollRect;

    /// <summary> Scale of child when scroll rect mid postion and child far from midPoint more than endScale, </summary>
    public float scaleTo = 0.5f;

    public float startScale = 0.5f;
    public float endScale = 1;

    /// <summary>
    /// Scale applied inside the inner band near the centre.
    /// </summary>
    private float scaleFrom = 1;

    private RectTransform rectTransform;

    void Start() {
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.onValueChanged.AddListener((Vector2 a) => { valueChanged(); });
        rectTransform = GetComponent<RectTransform>();

        for (int i = 0; i < scrollRect.content.childCount; i++) {
            RectTransform child = scrollRect.content.GetChild(i).GetComponent<RectTransform>();
            ContentDimensionChangeCallBack callBack = child.gameObject.AddComponent<ContentDimensionChangeCallBack>();
            callBack.onChange.AddListener(() => {
                valueChanged();
            });
        }
    }

    void valueChanged() {
        Vector2 RectPosition = getMid(rectTransform);

        for (int i = 0; i < scrollRect.content.childCount; i++) {
            RectTransform child = scrollRect.content.GetChild(i).GetComponent<RectTransform>();
            Vector2 childPosition = getMid(child);
            Vector2 distance = RectPosition - childPosition;
            // halfwidth is the viewport's half width in world units, lossyScale x times rect width
            // over 2, so it matches the world-space distance.
            float _value = getScale(distance.x, rectTransform.lossyScale.x * rectTransform.rect.width / 2);
            child.localScale = new Vector3(_value, _value, _value);
        }
    }

    private Vector2 getMid(RectTransform rectTransform) {
        return rectTransform.TransformPoint((rectTransform.rect.max + rectTransform.rect.min) / 2);
    }

    /// <summary> Get scale from distance, scaleTo = min scale value, halfwith = half width of scrollrect. </summary>
    public float getScale(float _distanceX, float halfwidth) {
        float distanceX = Mathf.Abs(_distanceX);
        float percent = distanceX / halfwidth;

        if (percent <= startScale) {
            return scaleFrom;
        }

        if (percent >= endScale) {
            return scaleTo;
        }

        float a = (distanceX - startScale * halfwidth) / ((endScale - startScale) * halfwidth);

        return scaleFrom + (scaleTo - scaleFrom) * a;
    }
}
