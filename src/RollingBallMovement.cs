/*
 * Moves the player ball toward a clicked floor point and dresses it with the chosen avatar. Update
 * turns a left click into a floor raycast, except while the animator is in GameStarting or Goal,
 * in the GameTitle scene, or over a BlockMovingUI element. GetDestination then places a marker and
 * sets isMoving. The RollingBallController coroutine steers the rigidbody each frame, keeps the
 * barrel and avatar with the ball, spawns short-lived trail particles, and snaps and freezes the
 * ball on arrival. ChangeAvator swaps the barrel, avatar, trail and weapon prefabs loaded from
 * Resources.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class RollingBallMovement : MonoBehaviour
{
    public Canvas LevelUI;
    private Transform rollingBallTF;
    private Rigidbody rollingBallRB;
    private Animator animator;
    private GraphicRaycaster graphRay;
    /// <summary>
    /// Starts as +z, so GetDirection has a heading before any click. While moving, it is recomputed
    /// every frame as the flat offset from the ball to the destination.
    /// </summary>
    private Vector3 direction = new Vector3(0, 0, 1);
    private Vector3 destination;
    /// <summary>
    /// Set only when a click lands. Unlike direction, it does not shrink as the ball nears the
    /// target, so TurnBarrel keeps a steady facing even at arrival.
    /// </summary>
    private Vector3 barrelDirection;
    private bool isMoving;
    private int floorMask;
    private float camRayLength = 100f;
    public float speed;

    public GameObject destinationObject;
    private GameObject destinationClone;
    public GameObject rollingBall;
    public Transform movingParticles;
    public Transform barrel;
    public Transform avator;

    public Vector3 GetDirection()
    {
        return direction;
    }

    // Awake is called before Start method
    private void Awake()
    {
        // Seeds the choice with Default when the key is missing or holds an empty string, so Start
        // loads a named avatar.
        if (PlayerPrefs.GetString("AvatarChoice", string.Empty) == string.Empty)
        {
            PlayerPrefs.SetString("AvatarChoice", "Default");
        }
    }

    // Use this for initialization
    private void Start()
    {
        rollingBallTF = rollingBall.GetComponent<Transform>();
        rollingBallRB = rollingBall.GetComponent<Rigidbody>();
        animator = LevelUI.GetComponent<Animator>();
        graphRay = LevelUI.GetComponent<GraphicRaycaster>();
        destination = rollingBallTF.position;

        floorMask = LayerMask.GetMask("Floor");

        ChangeAvator(PlayerPrefs.GetString("AvatarChoice"));
        StartCoroutine(RollingBallController());
    }

    // Update is called once per frame
    private void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("GameStarting") || animator.GetCurrentAnimatorStateInfo(0).IsName("Goal")
            || SceneManager.GetActiveScene().name == "GameTitle")
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            RaycastTest();
        }
    }

    private IEnumerator RollingBallController()
    {
        while (true)
        {
            if (isMoving)
            {
                // update direction
                direction = new Vector3(destination.x - rollingBallTF.position.x, 0, destination.z - rollingBallTF.position.z);
                // Subtracting Vector3.up gives the velocity a downward part before normalizing.
                // For example, an offset of (3,0,4) becomes (3,-1,4) divided by about 5.10, then
                // scaled by speed times the fixed timestep.
                rollingBallRB.velocity = (direction - Vector3.up).normalized * speed * Time.fixedDeltaTime;

                TurnBarrel();
                BringAvator();

                // if the distance between destination and rolling ball's position is less than this value, then stop rolling.
                if (new Vector3(direction.x, 0, direction.z).magnitude <= 0.1)
                {
                    isMoving = false;
                    rollingBallTF.position = new Vector3(destination.x, rollingBallTF.position.y, destination.z);
                    RollingBallFreeze();
                    TurnBarrel();
                    BringAvator();
                }

                // moving particle clones
                GenerateMovingParticlesClone();
            }
            else
            {
                RollingBallFreeze();
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void RollingBallFreeze()
    {
        // reset rolling ball's motion
        rollingBallRB.velocity = Vector3.zero;
        rollingBallRB.angularVelocity = Vector3.zero;
    }

    private void RaycastTest()
    {
        // avoid mouse click through ui
        EventSystem eventSystem = GetComponent<EventSystem>();
        PointerEventData pointerEventData = new PointerEventData(eventSystem);
        pointerEventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        graphRay.Raycast(pointerEventData, results);
        // A click is cancelled only if some UI element under the pointer is tagged BlockMovingUI.
        // Other UI hits let it through.
        if (results.Count > 0)
        {
            foreach (RaycastResult r in results)
            {
                if (r.gameObject.tag == "BlockMovingUI")
                {
                    return;
                }
            }
        }

        Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit floorHit;

        // Only colliders on the Floor layer within 100 units of the camera become destinations.
        if (Physics.Raycast(camRay, out floorHit, camRayLength, floorMask))
        {
            GetDestination(floorHit);
        }
    }

    private void GetDestination(RaycastHit floorHit)
    {
        // Keeps a single destination marker: the previous one is removed before the new one is
        // placed.
        if (destinationClone != null)
        {
            Destroy(destinationClone);
        }

        destination = floorHit.point;
        destinationClone = Instantiate(destinationObject, destination, destinationObject.transform.rotation);
        direction = new Vector3(destination.x - rollingBallTF.position.x, 0, destination.z - rollingBallTF.position.z);
        barrelDirection = direction;

        isMoving = true;
    }

    private void TurnBarrel()
    {
        // Puts the barrel half a unit from the ball's center along the click heading and turns it
        // to face that way.
        Vector3 barrelDifference = barrelDirection.normalized * 0.5f;
        Vector3 barrelPosition = rollingBallTF.position + barrelDifference;
        Vector3 barrelVector = new Vector3(barrelDirection.x, 0, barrelDirection.z);
        barrel.position = barrelPosition;
        barrel.rotation = Quaternion.LookRotation(barrelVector, Vector3.up);
    }

    private void GenerateMovingParticlesClone()
    {
        GameObject movingParticlesClone = Instantiate(movingParticles.gameObject);
        movingParticlesClone.SetActive(true);
        // Places each trail clone half a unit below the ball's center and removes it after one
        // second. A new clone is made every frame while moving.
        movingParticlesClone.transform.position = new Vector3(rollingBallTF.position.x, rollingBallTF.position.y - 0.5f, rollingBallTF.position.z);
        Destroy(movingParticlesClone, 1f);
    }

    private void BringAvator()
    {
        avator.position = rollingBallTF.position;
    }

    public void ChangeAvator(string avatorTag)
    {
        // Builds the Resources path prefix. For example, Default gives "_Avator/Default/Default "
        // with a trailing space, so the barrel loads from "_Avator/Default/Default Barrel".
        string addition = "_Avator/" + avatorTag + "/" + avatorTag + " ";
        // destroy old barrel then generate new barrel
        GameObject barrelDown = Resources.Load<GameObject>(addition + "Barrel");
        // The old child is removed even if the new prefab is not found, which leaves the barrel
        // slot empty.
        if (barrel.childCount > 0)
        {
            Destroy(barrel.GetChild(0).gameObject);
        }
        if (barrelDown != null)
        {
            GameObject barrelDownClone = Instantiate(barrelDown);
            barrelDownClone.transform.SetParent(barrel, false);
        }

        // destroy old avator then generate new avator
        GameObject avatorUp = Resources.Load<GameObject>(addition + "Avator");
        if (avator.childCount > 0)
        {
            Destroy(avator.GetChild(0).gameObject);
        }
        if (avatorUp != null)
        {
            GameObject avatorUpClone = Instantiate(avatorUp);
            avatorUpClone.transform.SetParent(avator, false);
        }

        // change movingParticles
        GameObject tempMoving = Resources.Load<GameObject>(addition + "Moving");
        // Unlike the barrel and avatar, the trail and weapon keep their current values when no
        // prefab is found.
        if (tempMoving != null)
        {
            movingParticles = tempMoving.GetComponent<Transform>();
        }

        // change shooting weapon
        GameObject tempWeapon = Resources.Load<GameObject>(addition + "Weapon");
        if (tempWeapon != null)
        {
            // Requires a ShootWeapon component on the barrel transform.
            barrel.GetComponent<ShootWeapon>().weapon = tempWeapon;
        }
    }
}
