/*
 * Shows the coin only in the rewarding state; both the rewarded and no-reward states hide it.
 */
using UnityEngine;

public class TransportationGameCompleteCoinItemController : MonoBehaviour {
    // Use this for initialization
    void Start() {

    }

    public void setRewarded() {
        gameObject.SetActive(false);
    }

    public void setRewarding() {
        gameObject.SetActive(true);
    }

    public void setNoReward() {
        gameObject.SetActive(false);
    }
}
