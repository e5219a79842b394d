using UnityEngine;

public enum MovementType
{
    Fall,
    Roll,
    Hop,
    Ricochet
}

public enum InteractableClass
{
    Benzo,
    Alcohol,
    Opiod,
    Vegetable,
    HealthStation
}
