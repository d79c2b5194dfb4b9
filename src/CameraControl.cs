/*
 * Moves the camera each frame. In move state it follows the player's x, clamped between minX and
 * MaxX. Shake sets an end time, and until then each frame adds a random vertical jitter of up to
 * 0.1. The last instance to wake is kept as Instance.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public static CameraControl Instance;
    public float minX, MaxX;
    public enum CameraState
    {
        idle,
        move
    }
    public CameraState cameraState;
    float timeShake;
    Vector3 offset;

    private void Awake()
    {
        Instance = this;
    }
    void Update()
    {
        // Removing last frame's jitter first keeps shakes from adding up and drifting the camera.
        transform.position -= offset;
        offset = Vector3.zero;
        if (cameraState == CameraState.move && PlayerControl.Instance != null)
        {
            transform.position = new Vector3(Mathf.Clamp(PlayerControl.Instance.transform.position.x, minX, MaxX), transform.position.y, transform.position.z);
        }
        if (timeShake > Time.time)
        {
            offset = new Vector3(0, Random.Range(-0.1f, 0.1f), 0);
            transform.position += offset;
        }
    }
    public void Shake(float seconds)
    {
        timeShake = Time.time + seconds;
    }
}
