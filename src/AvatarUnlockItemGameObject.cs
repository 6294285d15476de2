/*
 * Spins a collectible unlock item 2 degrees per frame until an object tagged Player touches it.
 * The pickup is then stored in PlayerPrefs under avatarName_unlock_item_itemNumber and the item is
 * removed. On Start, an item already stored as 1 is destroyed at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarUnlockItemGameObject : MonoBehaviour {

    public string avatarName;
    public int itemNumber;
    private Vector3 rotation;
    private AudioSource getItemSound;

    private void Start ()
    {
        if (PlayerPrefs.GetInt(this.avatarName + "_unlock_item_" + this.itemNumber) == 1)
        {
            Destroy(gameObject);
            return;
        }
        rotation = new Vector3(0, 2.0f, 0);
        StartCoroutine(ItemRotate());
    }

    private IEnumerator ItemRotate ()
    {
        while (true)
        {
            transform.Rotate(rotation);
            getItemSound = GetComponent<AudioSource>();
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnCollisionEnter (Collision collision)
    {
        if (collision.transform.tag == "Player")
        {
            getItemSound.Play();
            PlayerPrefs.SetInt(this.avatarName + "_unlock_item_" + this.itemNumber, 1);
            // Moving the item out of view hides it straight away, while the 1.5-second delayed
            // destroy lets the pickup sound finish.
            transform.position = new Vector3(0, -10f, 0);
            Destroy(gameObject, 1.5f);
        }
    }
}
