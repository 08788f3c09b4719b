using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a rock the level needs carried to the goal, and keeps a list of the live ones.
/// </summary>
public class RockController : MonoBehaviour {
    static List<RockController> liveRocks = new List<RockController>();

    void OnEnable() {
        if (!liveRocks.Contains(this)) {
            liveRocks.Add(this);
        }
    }

    void OnDisable() {
        liveRocks.Remove(this);
    }

    /// <summary>
    /// True when no live rock is still moving or turning. A rock without a Rigidbody2D counts as
    /// idle.
    /// </summary>
    public static bool isAllRockIdle() {
        foreach (RockController rock in liveRocks) {
            if (rock == null) {
                continue;
            }
            Rigidbody2D body = rock.GetComponent<Rigidbody2D>();
            if (body == null) {
                continue;
            }
            if (body.velocity.sqrMagnitude >= 0.01f || Mathf.Abs(body.angularVelocity) >= 1f) {
                return false;
            }
        }
        return true;
    }
}
