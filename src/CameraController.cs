/*
 * Keeps an orthographic camera following the player vertically. On wake it places the camera above
 * the player by the bias. It then grows or shrinks the orthographic size in 0.05 steps until the
 * right boundary sits at the screen's right edge. Each physics step it pans once the player leaves
 * a dead zone, and it moves faster the further away the player is.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [Header("Player's transform, for tracking")]
    [SerializeField]
    public Transform player;
    [Range(0.0f, 5.0f)]
    [Header("The base pan speed for the camera")]
    public float cameraPanSpeed;
    [Range(0.0f, 5.0f)]
    [Header("The amount of y axis freedom the player has")]
    public float allowedRange;
    [Range(0.0f, 5.0f)]
    [Header("Shifts the player position towards the bottom of the screen")]
    public float lowerScreenBias;
    [Range(0.1f, 5.0f)]
    [Header("Ramps up pan speed as the player moves further away")]
    public float rampUpMultiplier;
    [Range(0.1f, 5.0f)]
    [Header("Locks the camera once the player exceeds this distance")]
    public float capRange;
    [SerializeField]
    [Header("Used for matching the size of the camera to always fit within the boundary")]
    public Transform rightBoundary;

    private Camera cam;

    void Awake()
    {
        cam = GetComponent<Camera>();
        transform.position = new Vector3(0.0f, player.position.y + lowerScreenBias, -10.0f);
        
        float targetX = rightBoundary.transform.position.x;
        
        // Each loop stops at the first step that crosses the screen edge, so the boundary ends up
        // within one 0.05 step of Screen.width.
        if(cam.WorldToScreenPoint(new Vector3(targetX, transform.position.y, 0.0f)).x > Screen.width)
        {
            while(cam.WorldToScreenPoint(new Vector3(targetX, transform.position.y, 0.0f)).x > Screen.width)
            {
                cam.orthographicSize += 0.05f;
            }
        } else if(cam.WorldToScreenPoint(new Vector3(targetX, transform.position.y, 0.0f)).x < Screen.width)
        {
            while(cam.WorldToScreenPoint(new Vector3(targetX, transform.position.y, 0.0f)).x < Screen.width)
            {
                cam.orthographicSize -= 0.05f;
            }
        }
    }

    void FixedUpdate()
    {
        // Example: with player y 10, bias 1 and camera y 8, distance is 3. With allowedRange 1,
        // the excess of 2 is multiplied by rampUpMultiplier, cameraPanSpeed and frame time to give
        // this step's upward move.
        float distance = player.transform.position.y + lowerScreenBias - transform.position.y;

        if (Mathf.Abs(distance) > allowedRange)
        {
            transform.Translate(Vector3.up * ((distance - Mathf.Sign(distance) * allowedRange) * rampUpMultiplier) * cameraPanSpeed * Time.smoothDeltaTime);
        }
    }
}
