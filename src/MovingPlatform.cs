/*
 * Moves the object back and forth between two points at a fixed speed using a coroutine that
 * restarts itself at each end. When selected in the editor, it draws both points and the line
 * between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Vector2 positionOne;
    public Vector2 positionTwo;
    public float speed;

    bool forwardTracking;

    void Start()
    {
        forwardTracking = true;
        StartCoroutine("Track");
    }

    IEnumerator Track()
    {
        // Direction and target are fixed at the start of each leg. The leg ends within 0.2 units
        // of the target instead of snapping onto it.
        Vector2 direction = forwardTracking == true ? (positionTwo - positionOne).normalized : (positionOne - positionTwo).normalized;
        Vector2 target = forwardTracking == true ? positionTwo : positionOne;

        while(Vector2.Distance(transform.position, target) > 0.2f)
        {
            transform.Translate(direction * speed * Time.smoothDeltaTime);
            yield return null;
        }

        forwardTracking = !forwardTracking;
        // The new Track run takes the other leg, and the current run then finishes.
        StartCoroutine("Track");

        yield return null;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(positionOne, 0.2f);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(positionTwo, 0.2f);

        Gizmos.color = Color.green;
        Gizmos.DrawLine(positionOne, positionTwo);
    }
}
