/*
 * Declares movement styles and categories for interactables; Vegetable badges never count down.
 */
using UnityEngine;

public enum MovementType
{
    Fall,
    Roll,
    Hop,
    Ricochet,
    Piñata
}

public enum InteractableClass
{
    Benzo,
    Alcohol,
    Opiod,
    Vegetable,
    HealthStation
}
