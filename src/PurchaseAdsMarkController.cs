/*
 * Destroys its whole GameObject once ads are removed, checking on Awake and every enable.
 */
using UnityEngine;

public class PurchaseAdsMarkController : MonoBehaviour
{
    void Awake()
    {
        UpdateUI();
    }

    void OnEnable()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (RemoveAdsPref.isAdsRemoved())
        {
            Object.Destroy(gameObject);
        }
    }
}
