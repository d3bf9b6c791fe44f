using UnityEngine;

[System.Serializable]
public class Shield : MonoBehaviour {
	
	public bool facingRight;
	public bool shieldOn;
	
	// The bosses send shieldBreak when they strike the raised shield.
	public virtual void shieldBreak () {
		shieldOn = false;
	}
}
