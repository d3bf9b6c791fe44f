using UnityEngine;

[System.Serializable]
public class PlayerHeath : MonoBehaviour {
	
	public float health = 100;
	
	// Every attacker sends ApplyDamage to the hero it hits.
	public virtual void ApplyDamage (float damage) {
		health -= damage;
	}
}
