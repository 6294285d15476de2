/*
 * Builds a level in code and runs it one frame at a time. Build adds the camera, floor and goal
 * around the rig that BuildPlayer makes, so a Level from BuildPlayer alone has a null goal. Step
 * runs one host frame, then compares box bounds with the ball's and sends OnTriggerEnter once for
 * each new overlap. RollTo queues a click and repeats Step until the ball stops.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part for one level: builds the scene in code, as Unity would load it, and sends the
/// trigger messages that Unity's physics would when the ball meets the destination marker or the goal.
/// </summary>
public class Level
{
    public GameObject player, ball, barrel, avatar, goal;
    public Animator levelUI;
    /// <summary>
    /// Colliders that overlapped the ball at the last Step. An entry stays until the overlap ends,
    /// so a ball resting on the goal gets one OnTriggerEnter, not one per frame.
    /// </summary>
    private readonly HashSet<Collider> touched = new HashSet<Collider>();

    public static Level Build()
    {
        // The camera sits 20 up and is pitched 90 degrees, so it looks straight down with screen
        // up along world +z. orthographicSize 10 spans 20 units over 600 pixels, so a click at
        // (550, 450) aims at world (5, 5), where the goal stands.
        GameObject cameraObject = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0, 20, 0);
        cameraObject.transform.rotation = Quaternion.Euler(90, 0, 0);
        cameraObject.GetComponent<Camera>().orthographicSize = 10;

        // The floor's top face lies at y = 0, so the ball, centred at 0.5, sits on it.
        GameObject floor = new GameObject("Floor", typeof(BoxCollider)) { layer = LayerMask.NameToLayer("Floor") };
        floor.transform.position = new Vector3(0, -0.5f, 0);
        floor.GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);

        Level level = BuildPlayer();
        cameraObject.AddComponent<CameraFollow>().target = level.ball;

        level.goal = new GameObject("Goal", typeof(BoxCollider), typeof(AudioSource));
        level.goal.transform.position = new Vector3(5, 0.5f, 5);
        GoalTrigger goalTrigger = level.goal.AddComponent<GoalTrigger>();
        goalTrigger.triggerTarget = level.ball.GetComponent<Collider>();
        goalTrigger.animator = level.levelUI;
        return level;
    }

    // The Player with its ball, barrel, avatar and destination marker, and the LevelUI in GameStart.
    public static Level BuildPlayer()
    {
        Level level = new Level();
        level.levelUI = new GameObject("LevelUI", typeof(Canvas), typeof(GraphicRaycaster), typeof(Animator)).GetComponent<Animator>();
        level.levelUI.Play("GameStart");

        GameObject marker = Host.Prefab("Destination", typeof(BoxCollider), typeof(BallReachDestination));
        marker.GetComponent<BoxCollider>().size = new Vector3(0.5f, 2, 0.5f);
        DestinationSpriteAnimation markerAnimation = marker.AddComponent<DestinationSpriteAnimation>();
        markerAnimation.ground = Child("Ground", marker).transform;
        markerAnimation.arrow = Child("Arrow", marker).transform;
        markerAnimation.arrow.localPosition = new Vector3(0, 1, 0);

        level.player = new GameObject("Player");
        level.ball = Child("Rolling Ball", level.player, typeof(Rigidbody), typeof(BoxCollider));
        level.ball.tag = "Player";
        level.ball.transform.position = new Vector3(0, 0.5f, 0);
        // Y is frozen so that frames move the ball only across the floor.
        level.ball.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        level.barrel = Child("Barrel", level.player, typeof(ShootWeapon));
        level.avatar = Child("Avator", level.player);
        RollingBallMovement movement = level.player.AddComponent<RollingBallMovement>();
        movement.LevelUI = level.levelUI.GetComponent<Canvas>();
        movement.speed = 500;
        movement.destinationObject = marker;
        movement.rollingBall = level.ball;
        movement.movingParticles = Host.Prefab("Moving Particles", typeof(ParticleSystem)).transform;
        movement.barrel = level.barrel.transform;
        movement.avator = level.avatar.transform;
        return level;
    }

    public static GameObject Child(string name, GameObject parent, params System.Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // One frame, then OnTriggerEnter on the marker or the goal that the ball has just met.
    public void Step()
    {
        Host.Frame();
        Collider ballCollider = ball.GetComponent<Collider>();
        // The marker exists only as a prefab until something instantiates it, so it is looked up
        // by its clone name. Objects not found, and a null goal, are dropped.
        foreach (Collider other in new[] { GameObject.Find("Destination(Clone)"), goal }.Where(g => g != null).Select(g => g.GetComponent<Collider>()))
        {
            if (!other.bounds.Intersects(ballCollider.bounds))
            {
                touched.Remove(other);
            }
            else if (touched.Add(other))
            {
                other.SendMessage("OnTriggerEnter", ballCollider);
            }
        }
    }

    // Clicks the screen point, then runs frames until the ball rests.
    public void RollTo(Vector2 screenPoint)
    {
        Host.Click(screenPoint);
        Step();
        // The first Step is unconditional because the click takes effect only inside a frame, and
        // before that the resting ball's velocity reads zero. At most 1000 further frames follow.
        for (int frame = 0; frame < 1000 && ball.GetComponent<Rigidbody>().velocity != Vector3.zero; frame++)
        {
            Step();
        }
    }
}
