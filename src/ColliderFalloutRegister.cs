/*
 * Checks every 0.3 seconds whether all of the listed sprites have left a vertical band around the
 * screen. The band reaches past the top and the bottom by normalizedCheckingDistance times the
 * screen height. Once that happens, onFallout fires once, and its built-in listener reports a game
 * failure with descriptionText.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColliderFalloutRegister : MonoBehaviour
{
    public float normalizedCheckingDistance;
    public SpriteRenderer[] spriteRenderers;
    public string descriptionText;

    public UnityEvent onFallout = new UnityEvent();

    private void Start()
    {
        InvokeRepeating("UpdateStatus", 0.3f, 0.3f);
        onFallout.AddListener(gameFail);
    }

    private void UpdateStatus()
    {
        // With no sprites the check never passes, so onFallout never fires.
        if (spriteRenderers.Length == 0) return;
        // The band is measured in screen pixels at a depth of 10 units from the camera. With a
        // 1000 px screen and a distance of 0.5, it runs from -500 px to 1500 px.
        Vector3 minBound = Camera.main.ScreenToWorldPoint(new Vector3(0, -Screen.height * normalizedCheckingDistance, 10));
        Vector3 maxBound = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height + Screen.height * normalizedCheckingDistance, 10));
        bool status = true;
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            if (spriteRenderer.bounds.max.y < minBound.y) continue;
            if (spriteRenderer.bounds.min.y > maxBound.y) continue;
            // One sprite that overlaps the band in any way is enough to keep the status false.
            status = false;
        }
        if (status)
        {
            onFallout.Invoke();
            // Only this component is removed, so the check stops and cannot fire a second time.
            Destroy(this);
        }
    }

    public void gameFail()
    {
        GameFinishController.i.gameFailed(descriptionText, 0f);
    }
}
