/*
 * Keeps one background-music object alive across scene loads. The first instance persists, and any
 * later copy destroys itself in Awake.
 */
using UnityEngine;

public class BGMSingleton : MonoBehaviour {

    public static BGMSingleton Instance { get {return bgmInstance; } }
    private static BGMSingleton bgmInstance = null;

    private void Awake ()
    {
        if (bgmInstance != null && bgmInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            bgmInstance = this;
        }
        DontDestroyOnLoad(gameObject);
    }
}
