/*
 * Moves this RectTransform's top edge down by an estimated banner ad height. That height is
 * converted from screen pixels to canvas units using the canvas height's share of the screen.
 */
using UnityEngine;

public class RectTransformResizeByAds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        RectTransform rt = this.GetComponent<RectTransform>();
        RectTransform bannerRt = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        float rate = GetBannerAdsPixelHeight() / Screen.height;
        float height = bannerRt.rect.height * rate;
        rt.offsetMax = new Vector2(rt.offsetMax.x, -height);
    }

    public static float GetBannerAdsPixelHeight()
    {
        // Height in 160-dpi units: 1920 px at 480 dpi gives 640, which selects 50, returned as 50
        // × 3 = 150 px.
        float dpi = Screen.height / Screen.dpi * 160f;
        float result;
        if (dpi <= 400f)
        {
            result = 32f;
        }
        else if (dpi <= 720f)
        {
            result = 50f;
        }
        else
        {
            result = 90f;
        }
        return result * (Screen.dpi / 160f);
    }
}
