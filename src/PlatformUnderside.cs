/*
 * Puts the parent platform on layer 8 while the player is in this trigger below the platform, and
 * back on layer 0 once the player leaves.
 */
using UnityEngine;

public class PlatformUnderside : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D hit)
    {
        if(hit.GetComponent<Player>() != null)
        {
            transform.parent.gameObject.layer = 8;
        }
    }

    private void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<Player>() != null)
        {
            // During the stay, layer 8 is set only while the player's origin is below the parent's
            // origin.
            if (hit.transform.position.y < transform.parent.position.y)
            {
                transform.parent.gameObject.layer = 8;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        if(hit.GetComponent<Player>() != null)
        {
            transform.parent.gameObject.layer = 0;
        }
    }
}
