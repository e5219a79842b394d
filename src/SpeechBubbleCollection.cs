/*
 * Asset holding five SpriteAnimation sequences for speech bubbles, each a set of frames with a
 * playback speed from 0 to 1.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class SpeechBubbleCollection : ScriptableObject {
    [SerializeField]
    public SpriteAnimation healthyBubble;
    [SerializeField]
    public SpriteAnimation drunkBubble;
    [SerializeField]
    public SpriteAnimation moreThanPrescribed;
    [SerializeField]
    public SpriteAnimation drinkingTooMuch;
    [SerializeField]
    public SpriteAnimation swirl;
}
