/*
 * Keeps one UI sound object alive across scene loads. The first instance becomes Instance and
 * persists, and any later instance destroys its own game object.
 */
using UnityEngine;

public class UISoundSingleton : MonoBehaviour
{
    private static UISoundSingleton uiSoundInstance = null;
    public static UISoundSingleton Instance
    {
        get
        {
            return uiSoundInstance;
        }
    }

    private void Awake()
    {
        if (uiSoundInstance != null && uiSoundInstance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        uiSoundInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
