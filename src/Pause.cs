using UnityEngine;

/// <summary>
/// The pause menu; paused is set while it is open.
/// </summary>
[System.Serializable]
public class Pause : MonoBehaviour {
	
	public bool paused;
}
