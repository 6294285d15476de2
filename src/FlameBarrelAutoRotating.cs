/*
 * Spins this barrel in place by rotateSpeed degrees each frame, around the axis returned by the
 * player's RollingBallMovement.GetDirection, so the spin axis follows that value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameBarrelAutoRotating : MonoBehaviour {

    public float rotateSpeed;
    private RollingBallMovement player;

    private void Start ()
    {
        player = GameObject.Find("Player").GetComponent<RollingBallMovement>();
        StartCoroutine(AutoRotating());
    }

    private IEnumerator AutoRotating () {
        while (true)
        {
            transform.RotateAround(transform.position, player.GetDirection(), rotateSpeed);
            yield return new WaitForEndOfFrame();
        }
    }
}
