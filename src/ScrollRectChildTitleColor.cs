/*
 * Fades the title text of each ScrollRect content child by its horizontal distance from the
 * viewport centre. It uses a banded ramp that writes its result to text alpha instead of scale.
 * Updates happen on every scroll change and whenever a child's ContentDimensionChangeCallBack
 * fires; Start adds one to each child present at that time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectChildTitleColor : MonoBehaviour {
    private ScrollRect scrollRect;

    /// <summary> Title alpha of child when scroll rect mid postion and child far from midPoint more than endScale, </summary>
    public float scaleTo = 0.5f;

    public float startScale = 0.5f;
    public float endScale = 1;

    /// <summary>
    /// Alpha kept inside the inner band near the centre, which is fully opaque.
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
            // The child's distance and the viewport's world-space half width feed the same banded
            // ramp as getScale.
            float alpha = getScale(distance.x, rectTransform.lossyScale.x * rectTransform.rect.width / 2);
            // Expects a direct child named Title with a Text component on it or below it.
            Text text = child.Find("Title").GetComponentInChildren<Text>();
            // Color is a struct, so it is copied, changed and assigned back for the new alpha to
            // take effect.
            Color c = text.color;
            c.a = alpha;
            text.color = c;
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
