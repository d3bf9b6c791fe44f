/*
 * Plays the ATTACK1 animator state as soon as the object starts, using the Animator on the same
 * object.
 */
using UnityEngine;

[System.Serializable]
public class PlayAttack : MonoBehaviour {
		
	public Animator animator;
	
	
	// Use this for initialization
	public virtual void Start () {
		animator = (Animator)GetComponent(typeof(Animator));
		animate();
		
		
	}
	
	public virtual void animate () {
		animator.Play("ATTACK1");
	}
	
	public virtual void Main () {
	}
}
