/*
 * Fires the Animator's Goal trigger and plays the trumpet when a collider with triggerTarget's tag
 * enters, but only while the base layer is in the GameStart state.
 */
using UnityEngine;

public class GoalTrigger : MonoBehaviour {

    public Collider triggerTarget;
    public Animator animator;
    private AudioSource trumpet;

    private void Start ()
    {
        trumpet = GetComponent<AudioSource>();
    }

    void OnTriggerEnter (Collider other)
    {
        string otherTag = other.tag;
        string triggerTargetTag = triggerTarget.tag;
        if (otherTag.Equals(triggerTargetTag) && animator.GetCurrentAnimatorStateInfo(0).IsName("GameStart"))
        {
            animator.SetTrigger("Goal");
            trumpet.Play();
        }
    }
}
