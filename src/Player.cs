/*
 * Applies each collected item to the player. Interact records the dose as a classification string
 * and picks the outcome from the settings asset based on what is already in curEffectsList. It
 * then hands anxiety changes, platform falls, badges and popups to GameManager. SpeedAdjustment
 * recomputes max speed from the current mix of effects whenever that list changes, either here or
 * through GameManager.RemoveUI. Die and Win freeze the body and end the run, one with a delayed
 * game-over window and the other with a levitation that leads to the score window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

[RequireComponent(typeof(PlatformerCharacter2D))]
public class Player : MonoBehaviour {

    /// <summary>
    /// Holds one entry per active dose, named by classification, so repeated entries count doses.
    /// Removing a badge takes out one entry.
    /// </summary>
    [HideInInspector]
    public List<string> curEffectsList;
    List<string> totalEffectsList;
    [HideInInspector]
    public PlatformerCharacter2D character;
    /// <summary>
    /// Read once in Awake; every speed percentage applies to this value, not to the current speed.
    /// </summary>
    float initialSpeed;

    [SerializeField]
    public InteractionSettingsObject settings;
    
    [Header("Popup objects")]
    [SerializeField]
    public PopupObject InitialBenzo;
    [SerializeField]
    public PopupObject InitialOpiod;
    [SerializeField]
    public PopupObject CombinedDrugs;
    [SerializeField]
    public PopupObject AlcoholAndDrugs;
    [SerializeField]
    public PopupObject Nirvana;
    [SerializeField]
    public PopupObject Overdose;
    [SerializeField]
    public PopupObject firstAlcohol;
    [SerializeField]
    public PopupObject secondAlcohol;
    [SerializeField]
    public PopupObject healthyChoice;
    [SerializeField]
    public PopupObject story;
    

    public bool isMale;

    Animator anim;

    [SerializeField]
    public Vector2 sunPosition;

    public void SetGender(bool male) {
        isMale = male;
    }

    /// <summary>
    /// Clears triggered on these popup assets so that each shows its full window again in this run,
    /// since asset fields are shared by everything that references them.
    /// </summary>
    void Awake() {        
        anim = GetComponent<Animator>();
        curEffectsList = new List<string>();
        totalEffectsList = new List<string>();
        character = GetComponent<PlatformerCharacter2D>();
        initialSpeed = character.m_MaxSpeed;
        InitialBenzo.triggered = false;
        InitialOpiod.triggered = false;
        CombinedDrugs.triggered = false;
        AlcoholAndDrugs.triggered = false;
        Nirvana.triggered = false;
        Overdose.triggered = false;
        story.triggered = false;
    }

    /// <summary>
    /// Above 75 anxiety, a looping "Pressure" cue is requested on channel 1 every physics step. A
    /// downward ray of 0.2 units finds a Boundary, and PassThroughPlatform(true) then ends any fall
    /// no matter how many passes were left.
    /// </summary>
    void FixedUpdate() {       
        if (GameManager.inst.anxiety > 75) {
            character.Play("Pressure", true, 1);
        }
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 0.2f);
        if (hit.collider != null
            && hit.transform.tag == "Boundary") {
            GameManager.inst.PassThroughPlatform(true);
            character.Play("Thud", false, 0);
        }
    }

    IEnumerator ShowBubble(string message) {
        if (message == string.Empty) {
            
        }
        yield return null;
    }

    /// <summary>
    /// The dose joins curEffectsList before the rules below run, so FindAmountOf already counts it
    /// and the first alcohol gives 1. Vegetables are never added and get no badge.
    /// </summary>
    public void Interact(InteractableTypeObject type) {            
        if (!totalEffectsList.Contains(type.classification.ToString())) {
            totalEffectsList.Add(type.classification.ToString());
        }

        if (type.classification != InteractableClass.Vegetable) {
            curEffectsList.Add(type.classification.ToString());
            GameManager.inst.AddUI(type);
            character.Play("Gulp", false, 0);
        } else {
            character.Play("Chomp", false, 0);
            character.Play("NULL", false, 1);
            character.Play("Positive", false, 1);
            GameManager.inst.ShowPopup(healthyChoice);
        }

        // Zero means no change; both values are applied only after the branches below.
        int anxietyAdjustment = 0;
        int fallThroughAmount = 0;

        // Alcohol on top of any benzo or opiod uses the clash entry. Otherwise the number of
        // alcohol doses picks an AlcoholUsage entry.
        if (type.classification == InteractableClass.Alcohol) {
            //Alcohol and Painkiller clash
            if (curEffectsList.Contains(InteractableClass.Benzo.ToString()) ||
                curEffectsList.Contains(InteractableClass.Opiod.ToString())) {
                // When the clash kills, no anxiety or fall values are taken, but the popup and cue
                // still follow.
                if (!settings.AlcoholAndPainkillerClash.dies) {
                    anxietyAdjustment = settings.AlcoholAndPainkillerClash.anxietyAdjustment;
                    fallThroughAmount = settings.AlcoholAndPainkillerClash.platformsToFallThrough;
                } else {
                    Die();
                }
                character.Play("NULL", false, 1);
                character.Play("Negative", false, 1);
                GameManager.inst.ShowPopup(AlcoholAndDrugs);
            } else {
                int typeAmount = FindAmountOf(InteractableClass.Alcohol);
                // Only the first dose gets the positive cue and the firstAlcohol popup; every
                // later dose gets secondAlcohol.
                if (typeAmount == 1) {
                    character.Play("NULL", false, 1);
                    character.Play("Positive", false, 1);
                    GameManager.inst.ShowPopup(firstAlcohol);
                } else {
                    character.Play("NULL", false, 1);
                    character.Play("Negative", false, 1);
                    GameManager.inst.ShowPopup(secondAlcohol);
                }
                
                // Turns the dose count into an index clamped to the last entry. With three
                // entries, counts 1, 2, 3 and 4 give indexes 0, 1, 2 and 2.
                typeAmount = typeAmount <= settings.AlcoholUsage.Length - 1 ? typeAmount - 1 : settings.AlcoholUsage.Length - 1;
                anxietyAdjustment = settings.AlcoholUsage[typeAmount].anxietyAdjustment;
                fallThroughAmount = settings.AlcoholUsage[typeAmount].platformsToFallThrough;
                if (settings.AlcoholUsage[typeAmount].dies) {
                    GameManager.inst.ShowPopup(Overdose);
                    Die();
                } 
            }            
        } else if (type.classification == InteractableClass.Benzo) {
            // Benzo checks alcohol before opiod, so when both are present the alcohol clash wins.
            // The opiod branch below mirrors this with the roles swapped.
            if (curEffectsList.Contains(InteractableClass.Alcohol.ToString())) {
                if (!settings.AlcoholAndPainkillerClash.dies) {
                    anxietyAdjustment = settings.AlcoholAndPainkillerClash.anxietyAdjustment;
                    fallThroughAmount = settings.AlcoholAndPainkillerClash.platformsToFallThrough;
                } else {
                    Die();
                }
                character.Play("NULL", false, 1);
                character.Play("Negative", false, 1);
                GameManager.inst.ShowPopup(AlcoholAndDrugs);
            } else if (curEffectsList.Contains(InteractableClass.Opiod.ToString())) {
                if (!settings.PainkillerComboClash.dies) {
                    anxietyAdjustment = settings.PainkillerComboClash.anxietyAdjustment;
                    fallThroughAmount = settings.PainkillerComboClash.platformsToFallThrough;
                } else {
                    Die();
                }
                character.Play("NULL", false, 1);
                character.Play("Negative", false, 1);
                GameManager.inst.ShowPopup(CombinedDrugs);
            } else {
                int typeAmount = FindAmountOf(InteractableClass.Benzo);
                if (typeAmount == 1) {
                    character.Play("NULL", false, 1);
                    character.Play("Positive", false, 1);
                } else {
                    character.Play("NULL", false, 1);
                    character.Play("Negative", false, 1);
                }
                // The full InitialBenzo window opens on a benzo dose while its flag is clear. From
                // the second dose on, ShowPopup finds the popup already triggered and shows its
                // text box instead.
                if (!InitialBenzo.triggered || typeAmount >= 2) {
                    GameManager.inst.ShowPopup(InitialBenzo);
                }

                typeAmount = typeAmount <= settings.BenzoUsage.Length - 1 ? typeAmount - 1 : settings.BenzoUsage.Length - 1;
                anxietyAdjustment = settings.BenzoUsage[typeAmount].anxietyAdjustment;
                fallThroughAmount = settings.BenzoUsage[typeAmount].platformsToFallThrough;
                if(settings.BenzoUsage[typeAmount].dies) {
                    GameManager.inst.ShowPopup(Overdose);
                    Die();
                }                
            }            
        } else if (type.classification == InteractableClass.Opiod) {
            if (curEffectsList.Contains(InteractableClass.Alcohol.ToString())) {
                if (!settings.AlcoholAndPainkillerClash.dies) {
                    anxietyAdjustment = settings.AlcoholAndPainkillerClash.anxietyAdjustment;
                    fallThroughAmount = settings.AlcoholAndPainkillerClash.platformsToFallThrough;
                } else {
                    Die();
                }
                character.Play("NULL", false, 1);
                character.Play("Negative", false, 1);
                GameManager.inst.ShowPopup(AlcoholAndDrugs);
            } else if (curEffectsList.Contains(InteractableClass.Benzo.ToString())) {
                if (!settings.PainkillerComboClash.dies) {
                    anxietyAdjustment = settings.PainkillerComboClash.anxietyAdjustment;
                    fallThroughAmount = settings.PainkillerComboClash.platformsToFallThrough;
                } else {
                    Die();
                }
                character.Play("NULL", false, 1);
                character.Play("Negative", false, 1);
                GameManager.inst.ShowPopup(CombinedDrugs);
            } else {
                int typeAmount = FindAmountOf(InteractableClass.Opiod);
                if (typeAmount == 1) {
                    character.Play("NULL", false, 1);
                    character.Play("Positive", false, 1);
                } else {
                    character.Play("NULL", false, 1);
                    character.Play("Negative", false, 1);
                }
                if (!InitialOpiod.triggered || typeAmount >= 2) {
                    GameManager.inst.ShowPopup(InitialOpiod);
                }

                typeAmount = typeAmount <= settings.OpiodUsage.Length - 1 ? typeAmount - 1 : settings.OpiodUsage.Length - 1;
                anxietyAdjustment = settings.OpiodUsage[typeAmount].anxietyAdjustment;
                fallThroughAmount = settings.OpiodUsage[typeAmount].platformsToFallThrough;
                if (settings.OpiodUsage[typeAmount].dies) {
                    GameManager.inst.ShowPopup(Overdose);
                    Die();
                }                
            }            
        } else if (type.classification == InteractableClass.Vegetable) {
            anxietyAdjustment = settings.Vegetable.anxietyAdjustment;
            fallThroughAmount = settings.Vegetable.platformsToFallThrough;
        }
        // Speed is recomputed after the list gains the dose, and then anxiety and the fall are
        // applied. A negative adjustment, as Vegetable may set, lowers anxiety.
        SpeedAdjustment();
        if (anxietyAdjustment != 0) {
            GameManager.inst.AlterAnxiety(anxietyAdjustment);
        }
        if (fallThroughAmount > 0) {
            GameManager.inst.FallThroughPlatforms(fallThroughAmount);
        }
    }

    /// <summary>
    /// Skipped once IsDead is set, so the zero speed set by Die is not overwritten. A painkiller
    /// with alcohol uses the clash values. Painkillers alone use whichever of the benzo and opiod
    /// entries has the higher index, with benzo winning a tie. Alcohol alone uses its dose count.
    /// </summary>
    public void SpeedAdjustment() {
        if (!anim.GetBool("IsDead")) {
            float speedAdjustment = 0;
            bool reverseControls = false;

            bool containsPainkiller = curEffectsList.Contains(InteractableClass.Benzo.ToString()) ||
                curEffectsList.Contains(InteractableClass.Opiod.ToString());

            if (containsPainkiller) {
                if (curEffectsList.Contains(InteractableClass.Alcohol.ToString())) {
                    speedAdjustment = settings.AlcoholAndPainkillerClash.speedAdjustmentPercent;
                    reverseControls = settings.AlcoholAndPainkillerClash.reverseControls;
                } else {
                    int benzoIndex = FindAmountOf(InteractableClass.Benzo);
                    // A substance with no doses gets -1 here, so the other substance always wins
                    // the comparison below.
                    benzoIndex = benzoIndex - 1 <= settings.BenzoUsage.Length - 1 ? benzoIndex - 1 : settings.BenzoUsage.Length - 1;
                    int opiodIndex = FindAmountOf(InteractableClass.Opiod);
                    opiodIndex = opiodIndex - 1 <= settings.OpiodUsage.Length - 1 ? opiodIndex - 1 : settings.OpiodUsage.Length - 1;
                    if (benzoIndex >= opiodIndex) {
                        speedAdjustment = settings.BenzoUsage[benzoIndex].speedAdjustmentPercent;
                        reverseControls = settings.BenzoUsage[benzoIndex].reverseControls;
                    } else {
                        speedAdjustment = settings.OpiodUsage[opiodIndex].speedAdjustmentPercent;
                        reverseControls = settings.OpiodUsage[opiodIndex].reverseControls;
                    }
                }
            } else if (curEffectsList.Contains(InteractableClass.Alcohol.ToString())) {
                int typeAmount = FindAmountOf(InteractableClass.Alcohol);
                typeAmount = typeAmount - 1 <= settings.AlcoholUsage.Length - 1 ? typeAmount - 1 : settings.AlcoholUsage.Length - 1;
                speedAdjustment = settings.AlcoholUsage[typeAmount].speedAdjustmentPercent;
                reverseControls = settings.AlcoholUsage[typeAmount].reverseControls;
            }

            // Example: an initial speed of 10 and 40 percent give 6, or -6 with reverseControls. A
            // percentage of 0 restores the initial speed and ignores reverseControls.
            if (speedAdjustment != 0) {
                character.m_MaxSpeed = reverseControls
                ? (1 - speedAdjustment / 100f) * initialSpeed * -1 : (1 - speedAdjustment / 100f) * initialSpeed;
            } else {
                character.m_MaxSpeed = initialSpeed;
            }
        }        
    }

    /// <summary>
    /// Counts the entries that exactly match the classification name.
    /// </summary>
    int FindAmountOf(InteractableClass classification) {
        int result = 0;
            foreach (string actualClassification in curEffectsList) {
                if (actualClassification == classification.ToString()) {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Layer 12 plus a kinematic body with zero gravity stops all movement. Natural anxiety is
    /// halted, and the game-over window follows after 2 seconds of game time.
    /// </summary>
    public void Die() {
        anim.SetBool("IsDead", true);
        gameObject.layer = 12;
        character.m_MaxSpeed = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<Rigidbody2D>().gravityScale = 0;
        GameManager.inst.increaseAnxiety = false;
        StartCoroutine("GameOver", 2f);
        character.Play("Die", false, 0);
    }

    /// <summary>
    /// Unlike Die, no timer starts here; Levitate shows the score once the player reaches
    /// sunPosition. Badges are cleared, but curEffectsList is not.
    /// </summary>
    public void Win() {
        anim.SetBool("Lotus", true);
        gameObject.layer = 12;
        character.m_MaxSpeed = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<Rigidbody2D>().gravityScale = 0;
        StartCoroutine("Levitate");
        GameManager.inst.anxiety = 0;
        GameManager.inst.ClearUI();
        GameManager.inst.increaseAnxiety = false;
    }

    /// <summary>
    /// Each frame covers the smoothDeltaTime fraction of the remaining distance, which is about 1.7
    /// percent at 60 fps, so the motion eases in. The loop ends within 0.2 units, and the score
    /// appears 0.2 seconds later.
    /// </summary>
    IEnumerator Levitate() {
        while(Vector2.Distance(transform.position, sunPosition) > 0.2f) {
            transform.position = Vector2.Lerp(transform.position, sunPosition, Time.smoothDeltaTime);
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);
        GameManager.inst.ShowScore();
        yield return null;
    }

    IEnumerator GameOver(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        GameManager.inst.ShowGameOver();
    }

    /// <summary>
    /// Draws sunPosition as a green sphere in the editor while the player is selected.
    /// </summary>
    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(sunPosition, 0.2f);
    }
}
