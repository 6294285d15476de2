/*
 * Handlers for UI buttons: toggling a panel, reloading the current scene, returning to the
 * GameTitle scene, wiping all PlayerPrefs, and playing a click through the shared UISound source.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonReaction : MonoBehaviour {

    public AudioClip clickSound;
    private AudioSource uiSound;

    public void Start ()
    {
        uiSound = GameObject.Find("UISound").GetComponent<AudioSource>();
    }


    public void ControlMenuPanel (GameObject menuPanel)
    {
        if (menuPanel.activeSelf)
        {
            menuPanel.SetActive(false);
        }
        else
        {
            menuPanel.SetActive(true);
        }
    }

    public void RestartLevel ()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void BackToTitle ()
    {
        Destroy(GameObject.Find("Timer UI"));
        SceneManager.LoadScene("GameTitle");
    }

    public void ClearPlayerPref ()
    {
        // Deletes every stored preference, including the avatar choice, collected unlock items and
        // OpenedLevel, before reloading the title.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("GameTitle");
    }

    public void ClickSound ()
    {
        if (uiSound.isPlaying)
        {
            uiSound.Stop();
        }
        uiSound.clip = clickSound;
        uiSound.Play();
    }
}
