/*
 * Animates the camera and the ball into a target framing, then changes scene. While the animator's
 * base layer is in the ZoomCamera state, each frame eases the orthographic size, the camera
 * position and rotation, and the ball's position toward their targets. Once the camera position,
 * rotation and ball are all within 0.1 of their targets, the GameTitle scene loads levelSelection
 * and the GameOver scene loads GameTitle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZoomCamera : MonoBehaviour
{
    public Transform rollingBall;
    public Animator animator;
    public string levelSelection;

    private Camera titleCamera;
    private Quaternion cameraDestinationQuaternion;

    public float cameraDestinationSize = 10;
    public float smoothing = 5f;
    public Vector3 cameraDestinationPosition = new Vector3(20, 22.5f, -20);
    public Vector3 cameraDestinationRotation = new Vector3(35f, -45f, 0);
    public Vector3 rollingBallDestinationPosition = new Vector3(0, 0.5f, 0);

    // Use this for initialization
    void Start()
    {
        titleCamera = this.GetComponent<Camera>();
        cameraDestinationQuaternion = Quaternion.Euler(cameraDestinationRotation);
    }

    // Update is called once per frame
    void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("ZoomCamera"))
        {
            // The lerp factor scales with frame time. For example, smoothing 5 at 0.02 s covers
            // 10% of the remaining gap each frame, so motion slows near the targets and never
            // lands exactly, hence the 0.1 tolerances.
            float smoothTime = smoothing * Time.deltaTime;
            titleCamera.orthographicSize = Mathf.Lerp(titleCamera.orthographicSize, cameraDestinationSize, smoothTime);
            this.transform.position = Vector3.Lerp(this.transform.position, cameraDestinationPosition, smoothTime);
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, cameraDestinationQuaternion, smoothTime);
            rollingBall.position = Vector3.Lerp(rollingBall.position, rollingBallDestinationPosition, smoothTime);

            if (Vector3.Distance(this.transform.position, cameraDestinationPosition) < 0.1f
                && Quaternion.Angle(this.transform.rotation, cameraDestinationQuaternion) < 0.1f
                && Vector3.Distance(rollingBall.position, rollingBallDestinationPosition) < 0.1f)
            {
                if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("GameTitle"))
                {
                    SceneManager.LoadScene(levelSelection);
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("GameOver"))
                {
                    SceneManager.LoadScene("GameTitle");
                }
            }
        }
    }
}
