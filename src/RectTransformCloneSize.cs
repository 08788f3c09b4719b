/*
 * Makes this RectTransform follow another's size and position. Awake adds a
 * ContentDimensionChangeCallBack to follow and, on its onChange, copies follow's width and height.
 * Update copies follow's world position whenever it differs. follow must be assigned before Awake
 * runs.
 */
using UnityEngine;

public class RectTransformCloneSize : MonoBehaviour
{
    public bool applyPositon = true;
    public bool smaller = false;
    public RectTransform follow;

    RectTransform _rectTransform;
    public RectTransform rectTransform
    {
        get
        {
            // Fetched once and cached, so the listener and Update reuse the same reference.
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    void Awake()
    {
        follow.gameObject.AddComponent<ContentDimensionChangeCallBack>().onChange.AddListener(() =>
        {
            if (smaller)
            {
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, follow.rect.width);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, follow.rect.height);
            }
            else
            {
                // In grow-only mode each axis takes the larger of the two sizes. A 200-wide rect
                // following a 150-wide one stays 200 wide, whereas with smaller set it would
                // become 150.
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Max(follow.rect.width, rectTransform.rect.width));
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(follow.rect.height, rectTransform.rect.height));
            }
        });
    }

    void Update()
    {
        if (applyPositon)
        {
            var followPosition = follow.position;
            var selfPosition = rectTransform.position;
            if (followPosition.x != selfPosition.x || followPosition.y != selfPosition.y || followPosition.z != selfPosition.z)
            {
                rectTransform.position = follow.position;
            }
        }
    }
}
