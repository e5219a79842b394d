/*
 * Popup asset holding a title image for the pausing window, a body image for the timed text box,
 * and a flag that switches later showings to the text box.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class PopupObject : ScriptableObject {
    [Header("Will appear in the title area of the popup")]
    [SerializeField]
    public Sprite popupImage;
    [Header("Will appear in the body section of the popup")]
    [SerializeField]
    public Sprite textBoxImage;

    [Header("Has been triggered this playthrough")]
    [SerializeField]
    public bool triggered;
}
