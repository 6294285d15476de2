/*
 * When an object whose tag matches triggerTarget leaves this trigger, calls
 * OnObjectOutOfTriggerBoundary on that object's SwitchEventDecline component.
 */
using UnityEngine;

public class ObjectOutOfTriggerBoundary : MonoBehaviour {

    public Collider triggerTarget;

    void OnTriggerExit (Collider other)
    {
        string otherTag = other.tag;
        string triggerTargetTag = triggerTarget.tag;
        if (otherTag.Equals(triggerTargetTag))
        {
            other.GetComponent<SwitchEventDecline>().OnObjectOutOfTriggerBoundary();
        }
    }
}
