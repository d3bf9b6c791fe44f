using UnityEngine;

/// <summary>
/// The boss's health: hits, co-op health, death and experience all run through Health.
/// </summary>
[System.Serializable]
public class GolemHealth : Health {
}
