/*
 * Plays menu click, enter and error sounds through this object's AudioSource at the saved SFX
 * volume. The volume is re-read every frame and physics step, so changes apply at once.
 */
using UnityEngine;

[System.Serializable]
public class SFX2 : MonoBehaviour {
	
	public AudioClip Click1 ;
	
	public AudioClip Enter1 ;
	
	public AudioClip Error1 ;
	
	public float volume;
	
	public virtual void Update () {
		volume = PlayerPrefs.GetFloat("SFX");
	}
	
	public virtual void FixedUpdate () {
		volume = PlayerPrefs.GetFloat("SFX");
	}
	
	public virtual void Click () {
		GetComponent<AudioSource>().PlayOneShot(Click1, volume);
	}
	
	public virtual void Enter () {
		GetComponent<AudioSource>().PlayOneShot(Enter1, volume);
	}
	
	public virtual void Error () {
		GetComponent<AudioSource>().PlayOneShot(Error1, volume);
	}
	
	public virtual void Main () {
	}
}
