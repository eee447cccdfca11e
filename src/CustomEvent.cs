using UnityEngine.Events;

/// <summary>
/// The events MixingItems raises on mouse down, mouse up and its steps; wired in the Inspector.
/// </summary>
[System.Serializable]
public class CustomEvent : UnityEvent
{
}
