/*
 * Turns off physics contact between the parent's collider and any collider entering this trigger
 * that is not tagged Floor, Terrain or MidnightMan.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class MidnightManIgnoreCollision : MonoBehaviour 
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Floor" && other.tag != "Terrain" && other.tag != "MidnightMan")
        {
            Physics.IgnoreCollision(transform.parent.collider, other);
        }
    }
}
