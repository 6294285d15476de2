/*
 * Spins the title ball each frame by a random Euler step chosen at Start. It holds the ball at
 * zero rotation while the Animator is in LevelSelected or ZoomCamera.
 */
using UnityEngine;

public class RollingBallAutoRolling : MonoBehaviour {

    public Transform rollingBall;
    private Animator titleAnimator;
    private Vector3 autoRolling;

    private void Start ()
    {
        titleAnimator = GetComponent<Animator>();
        float speed = Random.Range(0.5f, 1f);
        // Each axis gets 0 to 1 degree, scaled by a speed of 0.5 to 1, so the step is at most 1
        // degree per axis per frame.
        autoRolling = new Vector3(Random.value, Random.value, Random.value) * speed;
    }

    private void Update ()
    {
        if (titleAnimator.GetCurrentAnimatorStateInfo(0).IsName("LevelSelected") || titleAnimator.GetCurrentAnimatorStateInfo(0).IsName("ZoomCamera"))
        {
            rollingBall.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            rollingBall.Rotate(autoRolling);
        }
    }
}
