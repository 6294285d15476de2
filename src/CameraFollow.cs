using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public GameObject target;
    private Vector3 offset;
    public float smoothing = 5f;

    void Start() {
        // Calculate the initial offset.
        offset = transform.position - target.transform.position;
    }
    
    void Update() {
        // Create a postion the camera is aiming for based on the offset from the target.
        Vector3 targetCamPos = target.transform.position + offset;

        // Smoothly interpolate between the camera's current position and it's target position.
        transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
    }
}
