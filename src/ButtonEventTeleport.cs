/*
 * Each time the linked ButtonControl reports a press, this object moves to the next configured
 * position and Euler rotation. After the last one it returns to the pose recorded at Start.
 * Calling UnTrigger after each move means one press gives one step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonEventTeleport : MonoBehaviour {

    public ButtonControl buttonControl;
    public Vector3 [] teleportPosition;
    public Vector3 [] teleportRotation;
    private Vector3 originPosition;
    private Quaternion originRotation;
    private int teleportCount;
    private int nextTeleport;

    private void Start ()
    {
        originPosition = transform.position;
        originRotation = transform.rotation;
        teleportCount = teleportPosition.Length;
        StartCoroutine(CheckButtonStatus());
    }

    private IEnumerator CheckButtonStatus ()
    {
        while (true)
        {
            if (buttonControl.IsTriggered())
            {
                // With two positions, presses go to position 0, then position 1, then the origin,
                // then position 0 again.
                if (nextTeleport < teleportCount)
                {
                    transform.position = teleportPosition[nextTeleport];
                    // teleportRotation is read with the same index as teleportPosition, so it
                    // needs at least as many entries.
                    transform.rotation = Quaternion.Euler(teleportRotation[nextTeleport]);
                    nextTeleport++;
                }
                else
                {
                    transform.position = originPosition;
                    transform.rotation = originRotation;
                    nextTeleport = 0;
                }
                buttonControl.UnTrigger();
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
