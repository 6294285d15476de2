/*
 * Waits until roadBlocks has no children left, then plays its sound once and raises this object
 * 0.1 units per frame until its height is no longer below zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiddenByRoadBlocks : MonoBehaviour {

    public Transform roadBlocks;
    private AudioSource audioSource;

    private void Start ()
    {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(CheckRoadBlocksAllDestroyed());
    }

    private void Update () {}

    private IEnumerator CheckRoadBlocksAllDestroyed ()
    {
        while (true)
        {
            if (roadBlocks.childCount == 0)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        audioSource.Play();
        while (true)
        {
            if (transform.position.y < 0)
            {
                // The step is not clamped: starting at y = -0.35, the object rises over four
                // frames and stops at 0.05.
                transform.position += new Vector3(0, 0.1f, 0);
            }
            else
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
