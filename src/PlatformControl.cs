/*
 * Switches a platform's box collider between solid and pass-through when the game manager raises
 * enablePlatforms or disablePlatforms. It subscribes to these events while enabled and
 * unsubscribes when disabled. When the player enters or leaves the collider while it is a trigger,
 * it calls PassThroughPlatform(false).
 */
using UnityEngine;

public class PlatformControl : MonoBehaviour
{
    BoxCollider2D col;
    private void OnEnable()
    {
        // col is cached before subscribing, so either handler can use it as soon as an event
        // fires.
        col = GetComponent<BoxCollider2D>();
        GameManager.enablePlatforms += EnableCollision;
        GameManager.disablePlatforms += DisableCollision;
    }

    private void OnDisable()
    {
        GameManager.enablePlatforms -= EnableCollision;
        GameManager.disablePlatforms -= DisableCollision;
    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.GetComponent<Player>() != null)
        {   
            GameManager.inst.PassThroughPlatform(false);
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.GetComponent<Player>() != null)
        {   
            GameManager.inst.PassThroughPlatform(false);
        }
    }

    private void DisableCollision()
    {   
        col.isTrigger = true;
    }

    private void EnableCollision()
    {  
        col.isTrigger = false;
    }
}
