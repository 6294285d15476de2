/*
 * Explodes this object on trigger contact: it spawns the explosion prefab at its own position,
 * destroys itself, and removes the explosion after two seconds.
 */
using UnityEngine;

public class WeaponExplode : MonoBehaviour
{
    public GameObject explosion;

    // Use this for initialization
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // Objects tagged InvisibleBoundary or Player pass through without an explosion. RoadBlock
        // objects are destroyed as well.
        if (other.gameObject.tag == "RoadBlock")
        {
            Explode();
            Destroy(other.gameObject);
        }
        else if (other.gameObject.tag != "InvisibleBoundary" && other.gameObject.tag != "Player")
        {
            Explode();
        }
    }

    private void Explode()
    {
        GameObject explosionClone = Instantiate(explosion);
        explosionClone.transform.position = this.transform.position;
        Destroy(this.gameObject);
        Destroy(explosionClone, 2f);
    }
}
