using UnityEngine;

/// <summary>
/// Counts the heroes inside this trigger; the boss attacks while the count is above 0.
/// </summary>
[System.Serializable]
public class BossScanner : MonoBehaviour {
	
	public float player;
	
	public virtual void OnTriggerEnter (Collider other) {
		if(other.tag == "Player" || other.tag == "Player2")
			player += 1;
	}
	
	public virtual void OnTriggerExit (Collider other) {
		if(other.tag == "Player" || other.tag == "Player2")
			player -= 1;
	}
}
