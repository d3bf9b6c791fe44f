using UnityEngine;

/// <summary>
/// The hero's damage for each kind of hit; enemies read it to take damage and show the number.
/// </summary>
[System.Serializable]
public class Attack : MonoBehaviour {
	
	public float LightHit;
	public float StrongHit;
	public float PistolHit;
}
