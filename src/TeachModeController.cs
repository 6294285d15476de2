/*
 * Runs a three-stage tutorial (roll, fire and goal) in step with an Animator. Each Teach method
 * sets a stage flag, and the CheckTeachModeStatus coroutine polls the active stage every frame.
 * For roll and goal, it keeps a UI hint over the target's ground point until that target object is
 * destroyed; for fire, it waits until a hint block disappears. A finished stage plays the tada
 * sound and sets its Taught animator trigger, and each Taught method sets the trigger for the next
 * stage. Skip unlocks the first level and loads Level1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TeachModeController : MonoBehaviour
{
    public RectTransform rollHint;
    public RectTransform goalHint;

    public GameObject rollHintDestination;
    public GameObject fireHintBlocks;
    public GameObject fireHintButton;
    public GameObject goalHintDestination;
    public GameObject skip;

    private SpriteRenderer rollHintReticle;
    private Vector3 rollHintPosition;
    private SpriteRenderer goalHintReticle;
    private Vector3 goalHintPosition;
    private Image skipSprite;
    private Text skipText;
    private Button skipButton;

    private AudioSource tadaSound;
    private Animator animator;
    private Vector2 screenSize;
    private int fireHintBlocksAmount;

    private bool teachingRoll = false;
    private bool teachingFire = false;
    private bool teachingGoal = false;

    private void Start()
    {
        tadaSound = this.GetComponent<AudioSource>();
        animator = this.GetComponent<Animator>();
        // Captured once at Start and used to scale viewport points into pixel positions.
        screenSize = new Vector2(Screen.width, Screen.height);

        skipButton = skip.GetComponent<Button>();
        skipButton.onClick.AddListener(Skip);

        rollHintReticle = rollHintDestination.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
        rollHintPosition = rollHintDestination.transform.position;
        goalHintReticle = goalHintDestination.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
        goalHintPosition = goalHintDestination.transform.position;
        // Baseline child count. The fire stage ends as soon as the count drops below it, for
        // example from 3 to 2 after one block is destroyed.
        fireHintBlocksAmount = fireHintBlocks.transform.childCount;

        StartCoroutine(CheckTeachModeStatus());
    }

    private IEnumerator CheckTeachModeStatus()
    {
        while (true)
        {
            // Stages are tested in order with else-if, so only the first active flag is handled
            // each frame.
            if (teachingRoll)
            {
                // Unity's overloaded equality treats a destroyed object as null, so destroying the
                // destination ends this stage.
                if (rollHintDestination != null)
                {
                    // Projects the stored position, flattened to y zero, into viewport space (0 to
                    // 1), then scales to pixels. For example, 0.5, 0.5 on a 1920 by 1080 screen
                    // gives 960, 540.
                    Vector2 rollVPoint = Camera.main.WorldToViewportPoint(new Vector3(rollHintPosition.x, 0, rollHintPosition.z));
                    rollHint.position = new Vector2(rollVPoint.x * screenSize.x, rollVPoint.y * screenSize.y);
                }
                else
                {
                    teachingRoll = false;
                    tadaSound.Play();
                    animator.SetTrigger("RollTaught");
                }
            }
            else if (teachingFire)
            {
                if (fireHintBlocks.transform.childCount < fireHintBlocksAmount)
                {
                    teachingFire = false;
                    tadaSound.Play();
                    animator.SetTrigger("FireTaught");
                }
            }
            else if (teachingGoal)
            {
                if (goalHintDestination != null)
                {
                    Vector2 goalVPoint = Camera.main.WorldToViewportPoint(new Vector3(goalHintPosition.x, 0, goalHintPosition.z));
                    goalHint.position = new Vector2(goalVPoint.x * screenSize.x, goalVPoint.y * screenSize.y);
                }
                else
                {
                    teachingGoal = false;
                    tadaSound.Play();
                    animator.SetTrigger("GoalTaught");
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private void TeachRoll()
    {
        teachingRoll = true;
        if (rollHintReticle != null)
        {
            rollHintReticle.color = new Color(rollHintReticle.color.r, rollHintReticle.color.g, rollHintReticle.color.b, 1);
        }
    }

    private void TeachFire()
    {
        teachingFire = true;
        fireHintButton.SetActive(true);
    }

    private void TeachGoal()
    {
        teachingGoal = true;
        if (goalHintReticle != null)
        {
            goalHintReticle.color = new Color(goalHintReticle.color.r, goalHintReticle.color.g, goalHintReticle.color.b, 1);
        }
    }

    private void RollTaught()
    {
        animator.SetTrigger("TeachFire");
    }

    private void FireTaught()
    {
        animator.SetTrigger("TeachGoal");
    }

    private void GoalTaught()
    {
        animator.SetTrigger("Goal");
    }

    private void Skip()
    {
        // Only raises OpenedLevel to 1 and never lowers a higher stored value. A missing key reads
        // as 0 and is raised.
        int tutorialIndex = 1;
        if (PlayerPrefs.GetInt("OpenedLevel") < tutorialIndex)
        {
            PlayerPrefs.SetInt("OpenedLevel", tutorialIndex);
        }
        SceneManager.LoadScene("Level1");
    }
}
