using UnityEngine;

/// <summary>
/// A button the Player presses by touching it. Triggered stays true until UnTrigger clears it.
/// </summary>
public class ButtonControl : MonoBehaviour
{
    private bool triggered = false;

    public bool IsTriggered()
    {
        return triggered;
    }

    public void UnTrigger()
    {
        triggered = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            triggered = true;
        }
    }
}
