/*
 * Moves this object one fixed step per physics tick while the linked switch reports triggered:
 * forward along translateDirection when the switch is on, backward when it is off. Both boundary
 * methods clear the switch's triggered flag, which stops the motion.
 */
using UnityEngine;

public class SwitchEventDecline : MonoBehaviour
{
    public SwitchControl switchControl;
    public float movingSpeed = 10;
    public Vector3 translateDirection;
    private Vector3 switchedTranslate;
    private Vector3 unswitchedTranslate;

    public void OnObjectOutOfTriggerBoundary()
    {
        switchControl.Untrigger();
    }

    public void OnObjectOutOfUntriggerBoundary()
    {
        switchControl.Untrigger();
    }

    // Use this for initialization
    void Start()
    {
        // Normalized so that movingSpeed alone sets the step length. A zero vector stays zero and
        // gives no motion.
        translateDirection = translateDirection.normalized;
        // The step is computed once from the physics tick's length, e.g. speed 10 at 0.02 s gives
        // 0.2 units per tick.
        switchedTranslate = new Vector3(translateDirection.x * movingSpeed * Time.fixedDeltaTime,
                                     translateDirection.y * movingSpeed * Time.fixedDeltaTime,
                                     translateDirection.z * movingSpeed * Time.fixedDeltaTime);
        unswitchedTranslate = new Vector3(-translateDirection.x * movingSpeed * Time.fixedDeltaTime,
                                     -translateDirection.y * movingSpeed * Time.fixedDeltaTime,
                                     -translateDirection.z * movingSpeed * Time.fixedDeltaTime);
    }

    private void FixedUpdate()
    {
        if (switchControl.Triggered())
        {
            Decline(switchControl.Switched());
        }
    }

    private void Decline(bool switched)
    {
        if (switched)
        {
            // Translate works in local space by default, so the step follows this object's
            // rotation.
            this.transform.Translate(switchedTranslate);
        }
        else
        {
            this.transform.Translate(unswitchedTranslate);
        }
    }
}
