using UnityEngine;

public class CreditController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void toMenu()
    {
        SceneSwitch.loadStartMenu();
    }

    /// <summary>
    /// Hands off to the IAP instance, which must exist in the scene.
    /// </summary>
    public void restorePurchase()
    {
        IAP.instance.RestorePurchases();
    }
    
}
