using UnityEngine;

/// <summary>
/// Player 2's hit values, the same as player 1's.
/// </summary>
[System.Serializable]
public class Attack2 : Attack {
}
