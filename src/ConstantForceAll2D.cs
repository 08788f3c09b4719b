/*
 * Each physics step, spreads one force, rotated with this object, across several bodies in
 * proportion to their mass.
 */
using System.Linq;
using UnityEngine;

public class ConstantForceAll2D : MonoBehaviour
{
    public Vector2 relativeForce;
    public Rigidbody2D[] rigidbodies;

    private void Start()
    {
    }

    private void FixedUpdate()
    {
        // Multiplying by fixedDeltaTime and applying it as an impulse adds up to the same total as
        // a steady force.
        Vector2 force = transform.rotation * relativeForce * Time.fixedDeltaTime;
        float totalWeight = rigidbodies.Aggregate(0f, (result, body) => result + body.mass);
        foreach (Rigidbody2D body in rigidbodies)
        {
            // The share is mass over total mass, so every body gets the same acceleration. With
            // masses 1 and 3, the shares are 0.25 and 0.75.
            body.AddForce(body.mass / totalWeight * force, ForceMode2D.Impulse);
        }
    }
}
