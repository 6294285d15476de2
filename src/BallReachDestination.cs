/*
 * Destroys this object when a collider tagged Player enters its trigger.
 */
using UnityEngine;

public class BallReachDestination : MonoBehaviour {

    void OnTriggerEnter (Collider other)
    {
        string otherTag = other.tag;
        if (otherTag.Equals("Player"))
        {
            Destroy(gameObject);
        }
    }
}
