/*
 * Spawns a copy of weapon at this object's position and rotation and sets its Rigidbody moving
 * forward at shootSpeed.
 */
using UnityEngine;

public class ShootWeapon : MonoBehaviour {

    public GameObject weapon;
    public float shootSpeed = 10f;

    public void Shoot ()
    {
        GameObject weaponClone = Instantiate(weapon, transform.position, transform.rotation);
        weaponClone.GetComponent<Rigidbody>().velocity = transform.forward * shootSpeed;
    }
}
