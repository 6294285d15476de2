/*
 * Animates a destination marker. Each frame the ground turns rotateSpeed degrees about its
 * vertical axis while the arrow eases toward a target height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestinationSpriteAnimation : MonoBehaviour {

    public Transform ground;
    public Transform arrow;
    private Vector3 arrowOriginalPosition;
    public float rotateSpeed = 1f;
    public float bouncingRange = 2f;
    private float smooth = 5f;

    private void Start ()
    {
        arrowOriginalPosition = arrow.position;
        StartCoroutine(DestinationAnime());
    }
    
    private IEnumerator DestinationAnime () {
        Vector3 arrowBound = new Vector3(arrowOriginalPosition.x, ground.transform.position.y + bouncingRange, arrowOriginalPosition.z);
        while (true)
        {
            ground.RotateAround(ground.position, Vector3.up, rotateSpeed);
            arrow.position = Vector3.Lerp(arrow.position, arrowBound, smooth * Time.deltaTime);
            // Within 0.1 of its start, the arrow is sent up to bouncingRange above the ground.
            // Within 0.1 below that top, it is sent back to its start, so it bobs between the two
            // points.
            if (arrow.position.y - arrowOriginalPosition.y < 0.1f)
            {
                arrowBound.y = ground.transform.position.y + bouncingRange;
            }
            else if (arrowBound.y - arrow.position.y < 0.1f)
            {
                arrowBound = arrowOriginalPosition;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
