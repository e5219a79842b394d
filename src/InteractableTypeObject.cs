/*
 * Data asset describing one kind of collectible. Player.Interact uses classification to pick its
 * rules, and the classification name is the string stored in the effect lists and removed along
 * with the badge.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class InteractableTypeObject : ScriptableObject {
    [SerializeField]
    public InteractableClass classification;
    [SerializeField]
    public MovementType movementType;
    [SerializeField]
    public Vector2 baseMovementVelocity;
    [SerializeField]
    public float duration;
    [SerializeField]
    public SpriteAnimation spriteAnimation;
    [SerializeField]
    public AudioClip sound;
    [SerializeField]
    public Sprite uiSprite;
    [SerializeField]
    public Sprite uiBar;
    [SerializeField]
    public float anxietyReductionPerSecond;
    [SerializeField]
    public float durationReductionPerSecond;
    [SerializeField]
    public SpriteAnimation interactionAnimatonMale;
    [SerializeField]
    public SpriteAnimation interactionAnimationFemale;
}

/// <summary>
/// Sequence of sprite frames with a playback speed that the inspector limits to the range 0 to 1.
/// </summary>
[Serializable]
public class SpriteAnimation {
    [SerializeField]
    public Sprite[] sprite;
    [SerializeField, Range(0, 1)]
    public float animationSpeed;
}
