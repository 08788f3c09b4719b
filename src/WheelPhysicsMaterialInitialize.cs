/*
 * Applies the physics material chosen by materialType to the listed colliders and bodies, then
 * removes itself.
 */
using UnityEngine;

public class WheelPhysicsMaterialInitialize : MonoBehaviour
{
    public int materialType;
    public PhysicsMaterial2D[] physicsMaterials;
    public Collider2D[] colliders;
    public Rigidbody2D[] rigidbodies;

    private void Start()
    {
        foreach (Collider2D coll in colliders)
        {
            coll.enabled = false;
            // materialType indexes physicsMaterials. TruckUpdater sets it before this Start runs.
            coll.sharedMaterial = physicsMaterials[materialType];
            coll.enabled = true;
        }
        foreach (Rigidbody2D rigid in rigidbodies)
        {
            // A body's shared material applies to its attached colliders that have no material of
            // their own.
            rigid.sharedMaterial = physicsMaterials[materialType];
        }
        Destroy(this);
    }
}
