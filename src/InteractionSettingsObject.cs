/*
 * Tunable outcomes for each substance and each clash, read by Player.Interact and
 * Player.SpeedAdjustment.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class InteractionSettingsObject : ScriptableObject {
    [Header("This will be the result when you have alcohol and painkillers in your system")]
    [SerializeField]
    public Interaction AlcoholAndPainkillerClash;

    /// <summary>
    /// Each usage array is indexed by the number of active doses minus one and clamped to the last
    /// entry, so the final entry covers every higher dose count. Each array needs at least one
    /// entry.
    /// </summary>
    [Header("This will be the result of alcohol consumption, add more to the list for outcome of more and more alcohol")]
    [SerializeField]
    public Interaction[] AlcoholUsage;

    [Header("This will be the result when you take both types of painkiller")]
    [SerializeField]
    public Interaction PainkillerComboClash;

    [Header("This will be the result of benzo consumption, add more to the list for outcome of more and more benzo")]
    [SerializeField]
    public Interaction[] BenzoUsage;

    [Header("This will be the result of opiod consumption, add more to the list for outcome of more and more opiod")]
    [SerializeField]
    public Interaction[] OpiodUsage;

    [Header("This will be the result of vegetable consumption")]
    [SerializeField]
    public Interaction Vegetable;

    [Serializable]
    public struct Interaction {
        [Header("Increase in anxiety (can be negative to reduce anxiety)")]
        [SerializeField]
        public int anxietyAdjustment;

        /// <summary>
        /// Player sets max speed to (1 - percent/100) of its initial speed: 25 keeps 75 percent,
        /// 100 gives zero, and 0 leaves speed unchanged.
        /// </summary>
        [Header("Change in speed (reduction percentage 1-100)")]
        [SerializeField, Range(0, 100)]
        public float speedAdjustmentPercent;

        /// <summary>
        /// Applied only when the speed percentage is nonzero, and it works by making max speed
        /// negative.
        /// </summary>
        [Header("Is horizontal movement flipped?")]
        [SerializeField]
        public bool reverseControls;

        /// <summary>
        /// Values above zero start a fall; zero or less does nothing.
        /// </summary>
        [Header("How many platforms does the player fall through?")]
        [SerializeField]
        public int platformsToFallThrough;

        [Header("Does this kill the player?")]
        [SerializeField]
        public bool dies;
    }
}
