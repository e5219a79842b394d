/*
 * Runs a rest station that loops its idle sprite frames. When the player stands nearly still
 * inside its trigger, it hides the player and plays an interaction animation picked by
 * Player.isMale. While the player rests, it pauses the game manager's anxiety increase, and every
 * physics step it lowers anxiety and shortens the timers of active effect badges. The rest ends
 * through ResetPlayer if the player moves while inside or drifts more than 0.5 units away. A
 * station whose popup is named "Nirvana" calls the player's Win instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;

public class HealthStation : MonoBehaviour
{
    public InteractableTypeObject type;

    SpriteAnimation sprites;
    SpriteRenderer rend;
    bool isInteracting = false;
    GameObject interactingObject;
    public PopupObject popup;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
        ResetSprites();
        popup.triggered = false;
    }

    void FixedUpdate()
    {
        // interactingObject is set only while a player rests here. In the step where ResetPlayer
        // clears it, RunEffect still runs once.
        if (interactingObject != null)
        {
            if (Vector3.Distance(interactingObject.transform.position, transform.position) > 0.5f)
            {
                ResetPlayer(interactingObject);
            }
            RunEffect();
        }
    }

    private void ResetSprites()
    {
        // With no type assigned, the renderer keeps whatever sprite it already had.
        if(type != null)
        {
            // Set up sprites based on interactable type
            sprites = type.spriteAnimation;

            // Animate if it has multiple frames, otherwise show the single sprite
            if (sprites.sprite.Length > 1)
            {
                StartCoroutine("Animate");
            }
            else
            {
                rend.sprite = sprites.sprite[0];
            }
        }
    }

    /// <summary>
    /// Waits animationSpeed seconds and then shows the next frame, wrapping to zero after the last;
    /// with three frames the sequence is 1, 2, 0, 1. It runs until ResetPlayer stops all
    /// coroutines.
    /// </summary>
    private IEnumerator Animate()
    {
        int index = 0;
        while (true)
        {
            yield return new WaitForSeconds(sprites.animationSpeed);

            // Increment animation index
            index++;

            // Loop animation if necessary
            if (index > sprites.sprite.Length - 1)
            {
                index = 0;
            }

            // Update sprite
            rend.sprite = sprites.sprite[index];

            yield return null;
        }
    }

    private void OnTriggerStay2D(Collider2D hit)
    {
        if (hit.GetComponent<Player>() != null)
        {
            // OnTriggerStay2D fires every physics step the player overlaps the station, so this
            // sound call repeats for as long as they stay.
            hit.GetComponent<PlatformerCharacter2D>().Play("Positive", false, 1);

            // Start clears popup.triggered, and the popup is shown only while that flag is false.
            if (!popup.triggered)
            {
                GameManager.inst.ShowPopup(popup);
            }

            if(popup.name == "Nirvana")
            {
                hit.GetComponent<Player>().Win();
            }
            else if (hit.GetComponent<Rigidbody2D>().velocity.magnitude < 0.1f)
            {
                if (!isInteracting)
                {
                    interactingObject = hit.gameObject;
                    sprites = FindObjectOfType<Player>().isMale ? type.interactionAnimatonMale : type.interactionAnimationFemale;
                    StopCoroutine("Animate");
                    StartCoroutine("Animate");
                    GameManager.inst.increaseAnxiety = false;
                    isInteracting = true;
                    // Snaps the player onto the station's collider offset horizontally while
                    // keeping their height. Moving them to layer 12 with gravity off and hiding
                    // their sprite keeps them in place during the rest.
                    hit.transform.position = new Vector2(transform.position.x + GetComponent<BoxCollider2D>().offset.x, hit.transform.position.y);
                    hit.gameObject.layer = 12;
                    hit.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
                    hit.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            else if (isInteracting)
            {
                ResetPlayer(hit.gameObject);
            }
        }
    }

    private void RunEffect()
    {
        // Example: a reduction of 2 per second over a 0.02 s step lowers anxiety by 0.04.
        GameManager.inst.AlterAnxiety(-type.anxietyReductionPerSecond * Time.smoothDeltaTime);

        // Every EffectBadge in the scene is found again each step, and each one loses timer at
        // durationReductionPerSecond.
        foreach (EffectBadge badge in FindObjectsOfType<EffectBadge>())
        {
            badge.timer -= type.durationReductionPerSecond * Time.smoothDeltaTime;
        }
    }

    /// <summary>
    /// Undoes the rest: anxiety growth resumes and all coroutines stop, then ResetSprites restarts
    /// the idle animation. The player is shown again on layer 2 with gravity 1.
    /// </summary>
    private void ResetPlayer(GameObject player)
    {
        GameManager.inst.increaseAnxiety = true;
        StopAllCoroutines();
        isInteracting = false;
        ResetSprites();
        player.GetComponent<SpriteRenderer>().enabled = true;
        player.layer = 2;
        player.GetComponent<Rigidbody2D>().gravityScale = 1.0f;
        interactingObject = null;
    }
}
