/*
 * Moves a body's centre of mass to the position of a marker transform, then removes this
 * component.
 */
using UnityEngine;

public class Rigidbody2DCenterOfMass : MonoBehaviour
{
    public Rigidbody2D rigidbody;
    public Transform centerOfMass;

    private void Awake()
    {
        // centerOfMass is in the body's local space, so the marker's world position is converted
        // first.
        rigidbody.centerOfMass = rigidbody.transform.InverseTransformPoint(centerOfMass.position);
        Destroy(this);
    }
}
