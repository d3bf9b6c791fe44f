using UnityEngine;

/// <summary>
/// Player 2's health, the same as player 1's.
/// </summary>
[System.Serializable]
public class PlayerHeath2 : PlayerHeath {
}
