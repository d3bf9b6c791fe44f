using UnityEngine;

/// <summary>
/// Player 2's shield, the same as player 1's.
/// </summary>
[System.Serializable]
public class Shield2 : Shield {
}
