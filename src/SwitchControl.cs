/*
 * A two-way switch that a Player-tagged body flips by pressing one end. OnCollisionEnter and
 * OnCollisionExit track whether the player is touching it. OnCollisionStay then checks each
 * contact point: a high enough point on the positive-z end switches it on, and one on the
 * negative-z end switches it off. A real change tilts the switch, plays its click and sets
 * triggered, which stays set until a caller invokes Untrigger. Switched and Triggered expose this
 * state.
 */
using UnityEngine;

public class SwitchControl : MonoBehaviour
{
    private AudioSource clickAudio;
    /// <summary>
    /// Half the tilt between the two positions; each flip rotates by twice this value, 27.7
    /// degrees.
    /// </summary>
    private float switchAngleX = 13.85f;
    private bool ballCollide = false;
    private bool triggered = false;
    private bool switched = false;
    private float switchLength;
    private float switchLengthThreshold;
    private float switchHeight;
    private float switchHeightThreshold;

    public bool Switched()
    {
        return switched;
    }

    public bool Triggered()
    {
        return triggered;
    }

    public void Untrigger()
    {
        triggered = false;
    }

    // Use this for initialization
    void Start()
    {
        clickAudio = this.GetComponent<AudioSource>();
        // Thresholds come from the world-space renderer bounds at Start. For example, a switch 2
        // deep and 0.6 tall needs contacts more than 0.5 from the pivot in z and more than 0.2
        // above it.
        switchLength = this.GetComponent<Renderer>().bounds.size.z;
        switchLengthThreshold = switchLength / 4;
        switchHeight = this.GetComponent<Renderer>().bounds.size.y;
        switchHeightThreshold = switchHeight / 3;
    }

    private void OnCollisionStay(Collision collision)
    {
        if (ballCollide)
        {
            ContactPoint[] contacts = collision.contacts;
            foreach (ContactPoint contact in contacts)
            {
                // Offset along world z from the pivot. Contacts in the middle band, between minus
                // and plus the quarter-length threshold, change nothing.
                float contactPointZ = contact.point.z - this.transform.position.z;

                if (contact.point.y - this.transform.position.y > switchHeightThreshold)
                {
                    // switch on
                    if (contactPointZ > switchLengthThreshold)
                    {
                        // triggered, the turn and the click come only when the state actually
                        // changes, not when the same side is pressed again.
                        if (!switched)
                        {
                            triggered = true;
                            this.transform.Rotate(new Vector3(switchAngleX * 2, 0, 0));
                            clickAudio.Play();
                        }
                        switched = true;

                    }
                    // switch off
                    else if (contactPointZ < -switchLengthThreshold)
                    {
                        if (switched)
                        {
                            triggered = true;
                            this.transform.Rotate(new Vector3(-switchAngleX * 2, 0, 0));
                            clickAudio.Play();
                        }
                        switched = false;
                    }
                }
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            ballCollide = true;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            ballCollide = false;
        }
    }
}
