/*
 * Once in Awake, sets a 2D rigidbody's center of mass to the centerOfMass transform's position in
 * the body's local space, then removes this component. If no body is assigned, it falls back to
 * the one on this object.
 */
using UnityEngine;

public class SetCenterOfMass : MonoBehaviour
{
    public Rigidbody2D rigidbody;
    public Transform centerOfMass;

    private void Awake()
    {
        if (rigidbody == null)
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        if (rigidbody != null)
        {
            rigidbody.centerOfMass = rigidbody.transform.InverseTransformPoint(centerOfMass.position);
        }

        Destroy(this);
    }
}
