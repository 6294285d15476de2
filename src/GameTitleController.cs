/*
 * Drives the title screen through its Animator. The first mouse press or touch plays the select
 * sound and fires TouchScreenTrigger; screenTouched then blocks later presses. The other methods
 * set further Animator triggers, switch the background music between the title and level clips, or
 * load the RecordScene and GameOver scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameTitleController : MonoBehaviour {

    public AudioClip titleBGM;
    public AudioClip levelBGM;
    public AudioClip selectSound;
    private Animator animator;
    private AudioSource bgm;
    private AudioSource uiSound;
    private bool screenTouched;

    private void Start ()
    {
        animator = GetComponent<Animator>();
        bgm = GameObject.Find("BGM").GetComponent<AudioSource>();
        uiSound = GameObject.Find("UISound").GetComponent<AudioSource>();
    }

    private void Update ()
    {
        if (!screenTouched && Input.GetMouseButtonDown(0))
        {
            uiSound.clip = selectSound;
            uiSound.Play();
            screenTouched = true;
            animator.SetTrigger("TouchScreenTrigger");
        }
    }

    private void TitleStartToIdle ()
    {
        // Comparing clips first keeps the music from restarting when the title clip is already
        // assigned.
        if (bgm.clip != titleBGM)
        {
            bgm.clip = titleBGM;
            bgm.Play();
        }
    }

    private void OpenMainMenu ()
    {
        animator.SetTrigger("MainMenu");
    }

    private void ZoomCamera ()
    {
        bgm.Stop();
        animator.SetTrigger("ZoomCamera");
    }

    private void GameStart ()
    {
        if (bgm.clip != levelBGM)
        {
            bgm.clip = levelBGM;
            bgm.Play();
        }
    }

    private void LevelStart ()
    {
        animator.SetTrigger("LevelStart");
    }

    private void LoadRecordScene ()
    {
        SceneManager.LoadScene("RecordScene");
    }

    private void LoadGameOverScene ()
    {
        SceneManager.LoadScene("GameOver");
    }

    private void ThankYouDone ()
    {
        animator.SetTrigger("ThankYouDone");
    }
}
