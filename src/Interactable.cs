/*
 * Drives a pooled moving object configured by its InteractableTypeObject. Init copies the type's
 * sprites, velocity and movement type, sets gravity and layer per movement type, then starts a
 * distance-based hide check and the sprite animation. Straight movers have their velocity forced
 * every frame, rollers reverse at obstacles found by a short raycast, and hoppers relaunch on
 * triggers and reverse on collisions. Ricochet objects reflect off surfaces that face along an
 * axis. Touching the player passes the type to Player.Interact and returns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D), typeof(Rigidbody2D))]
public class Interactable : MonoBehaviour
{
    public Vector2 movementVelocity;
    public InteractableTypeObject type;

    /// <summary>
    /// Holds the player's velocity at the moment of contact; it is put back on the player when
    /// contact ends, and every collision resets it to zero first.
    /// </summary>
    Vector2 impactVelocity = Vector2.zero;
    Rigidbody2D body;
    MovementType movementType;
    AudioClip interactionSound;
    public LayerMask layerMask;
    SpriteAnimation sprites;
    Transform player;
    SpriteRenderer rend;

    private void Awake()
    {
        // A Player must exist in the scene at wake time; its transform is cached for HideCheck.
        player = FindObjectOfType<Player>().transform;
        body = GetComponent<Rigidbody2D>();
        rend = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Every movement type other than Roll and Hop has its velocity pinned to movementVelocity
        // each frame, so physics impulses never persist for them.
        if (movementType != MovementType.Roll && movementType != MovementType.Hop)
        {
            body.velocity = movementVelocity;
        }

        if (movementType == MovementType.Roll)
        {
            // While a roller rises faster than 0.1, its horizontal speed is zeroed so it climbs or
            // falls straight.
            if(body.velocity.y > 0.1f)
            {
                body.velocity = new Vector2(0.0f, body.velocity.y);
            }
        }
    }

    /// <summary>
    /// Polls every 0.2 s and returns the object to the pool once it is 20 or more units from the
    /// player.
    /// </summary>
    private IEnumerator HideCheck()
    {
        while (Vector3.Distance(transform.position, player.position) < 20.0f)
        {
            yield return new WaitForSeconds(0.2f);
        }

        ObjectPool.inst.DeactivateObject(gameObject);
        yield return null;
    }

    private IEnumerator InactivityCheck()
    {
        while(body.velocity.magnitude > 0.1f)
        {
            yield return new WaitForSeconds(0.2f);
        }

        ObjectPool.inst.DeactivateObject(gameObject);
        yield return null;
    }

    public void Init()
    {
        sprites = type.spriteAnimation;
        movementVelocity = type.baseMovementVelocity;
        interactionSound = type.sound;
        movementType = type.movementType;

        if (movementType == MovementType.Piñata)
        {
            body.gravityScale = 0.0f;
            gameObject.layer = 10;
        }

        if (movementType == MovementType.Roll || movementType == MovementType.Hop)
        {
            body.gravityScale = 3.0f;
            gameObject.layer = 9;

            // Integer Random.Range(-1, 1) excludes its upper bound and returns -1 or 0. Zero maps
            // to 1, so the direction is -1 or 1 with even odds.
            int direction = Random.Range(-1, 1) == -1 ? -1 : 1;
            movementVelocity = type.baseMovementVelocity;
            movementVelocity.x = movementVelocity.x * direction;
        }

        if (movementType == MovementType.Ricochet)
        {
            body.gravityScale = 0.0f;
            gameObject.layer = 9;
            
            int direction = Random.Range(-1, 1) == -1 ? -1 : 1;
            movementVelocity = type.baseMovementVelocity;
            movementVelocity.x = movementVelocity.x * direction;            
        }

        // Set the initial sprite
        rend.sprite = sprites.sprite[0];

        // Stop animation coroutines
        StopAllCoroutines();

        // Always run the hide check upon activation, then animate
        StartCoroutine("HideCheck");
        // StopAllCoroutines ran just before this, so a pooled object reused through Init runs only
        // one HideCheck and one Animate.
        StartCoroutine("Animate");
    }

    /// <summary>
    /// Plays frames forward while the x velocity is zero or positive and backward while it is
    /// negative, wrapping at both ends. With four frames, moving left from index 0 shows 3, 2, 1,
    /// 0. The direction is read on every frame, so a reversal flips playback.
    /// </summary>
    private IEnumerator Animate()
    {
        int index = 0;
        while (true)
        {
            yield return new WaitForSeconds(sprites.animationSpeed);

            if (movementVelocity.x >= 0.0f)
            {
                // Increment animation index
                index++;

                // Loop animation if necessary
                if (index > sprites.sprite.Length - 1)
                {
                    index = 0;
                }
            }
            else
            {
                // Decrement animation index
                index--;

                // Loop animation if necessary
                if (index < 0)
                {
                    index = sprites.sprite.Length - 1;
                }
            }

            // Update sprite
            rend.sprite = sprites.sprite[index];

            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<Player>())
        {
            // The player receives the type before the object is deactivated, so the effect applies
            // even though the object leaves the scene at once.
            other.gameObject.GetComponent<Player>().Interact(type);
            ObjectPool.inst.DeactivateObject(gameObject);
        }
        else if (movementType == MovementType.Hop)
        {
            body.velocity = movementVelocity;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (movementType == MovementType.Roll)
        {
            // Casts 0.5 units ahead along the horizontal travel direction against layerMask, and a
            // hit flips x. The velocity is reapplied on every contact step so rolling continues
            // along the ground.
            Vector2 direction = new Vector2(movementVelocity.x, 0.0f).normalized;
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, 0.5f, layerMask);
            Debug.DrawRay(transform.position, direction, Color.green, 1.0f);

            if (hit)
            {
                movementVelocity.x = -movementVelocity.x;
            }

            body.velocity = movementVelocity;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        impactVelocity = Vector2.zero;

        if (movementType == MovementType.Ricochet)
        {
            // Only the first contact's normal is used, and only exact axis normals match, so a
            // sloped normal leaves the velocity unchanged. Example: hitting a wall with normal
            // (1,0) turns an x of 3 into -3.
            Vector2 normal = other.contacts[0].normal;

            if (normal == Vector2.left || normal == Vector2.right)
            {
                movementVelocity.x = movementVelocity.x * -1.0f;
            }
            else if (normal == Vector2.up || normal == Vector2.down)
            {
                movementVelocity.y = movementVelocity.y * -1.0f;
            }
        }

        if (movementType == MovementType.Hop)
        {
            // A hopper reverses its horizontal direction on any collision, before its next
            // relaunch.
            movementVelocity.x = movementVelocity.x * -1.0f;
        }

        if (other.gameObject.GetComponent<Player>())
        {
            impactVelocity = other.gameObject.GetComponent<Rigidbody2D>().velocity;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<Player>())
        {
            // Restores the recorded velocity, so touching this object doesn't change the player's
            // motion.
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = impactVelocity;
        }
    }
}
