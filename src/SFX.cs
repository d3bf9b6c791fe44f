/*
 * Plays game sound effects through this object's AudioSource at the saved SFX volume. Other
 * scripts call its methods. Swing, Reload, Hit and Block choose among three clips using random3,
 * which FixedUpdate rerolls each physics step while also re-reading the volume.
 */
using UnityEngine;

[System.Serializable]
public class SFX : MonoBehaviour {
	
	public AudioClip Block1 ;
	
	public AudioClip Block2 ;
	
	public AudioClip Block3 ;
	
	public AudioClip Death1 ;
	
	public AudioClip Hit1 ;
	
	public AudioClip Hit2 ;
	
	public AudioClip Hit3 ;
	
	public AudioClip Hit4 ;
	
	public AudioClip Level ;
	
	public AudioClip Smash1 ;
	
	public AudioClip Swing1 ;
	
	public AudioClip Swing2 ;
	
	public AudioClip Swing3 ;
	
	public AudioClip Shoot1 ;
	
	public AudioClip Shoot2 ;
	
	public AudioClip Shoot3 ;
	
	public AudioClip Reload1 ;
	
	public AudioClip Reload2 ;
	
	public AudioClip Reload3 ;
	
	public AudioClip Rum1 ;
	
	public AudioClip PistolPower ;
	
	/// <summary>
	/// Holds 1, 2 or 3, because Random.Range with int arguments excludes the upper bound 4. The int
	/// converts to float exactly, so the == checks below match.
	/// </summary>
	public float random3;
	
	public float volume;
	
	// Use this for initialization
	public virtual void Start () {
		volume = PlayerPrefs.GetFloat("SFX");
	}
	
	public virtual void FixedUpdate () {
		// Re-read each physics step so a volume change made elsewhere applies to the next sound.
		volume = PlayerPrefs.GetFloat("SFX");
		random3 = Random.Range(1, 4);
	}
	
	public virtual void Death () {
		// Needs an AudioSource on this object; PlayOneShot layers the clip over anything already
		// playing.
		GetComponent<AudioSource>().PlayOneShot(Death1, volume);
	}
	
	public virtual void Reload () {
		// Exactly one branch runs because random3 is always 1 to 3, and calls within the same
		// physics step get the same variant.
		if(random3 == 1) {
			GetComponent<AudioSource>().PlayOneShot(Reload1, volume);
		}
		
		if(random3 == 2) {
			GetComponent<AudioSource>().PlayOneShot(Reload2, volume);
		}
		
		if(random3 == 3) {
			GetComponent<AudioSource>().PlayOneShot(Reload3, volume);
		}
	}
	
	public virtual void LevelUp () {
		GetComponent<AudioSource>().PlayOneShot(Level, volume);
	}
	
	public virtual void PistolPowerup () {
		GetComponent<AudioSource>().PlayOneShot(PistolPower, volume);
	}
	
	public virtual void Rum () {
		GetComponent<AudioSource>().PlayOneShot(Rum1, volume);
	}
	
	public virtual void Smash () {
		GetComponent<AudioSource>().PlayOneShot(Smash1, volume);
	}
	
	public virtual void Swing () {
		if(random3 == 1) {
			GetComponent<AudioSource>().PlayOneShot(Swing1, volume);
		}
		
		if(random3 == 2) {
			GetComponent<AudioSource>().PlayOneShot(Swing2, volume);
		}
		
		if(random3 == 3) {
			GetComponent<AudioSource>().PlayOneShot(Swing3, volume);
		}
	}
	
	public virtual void Shoot () {
		GetComponent<AudioSource>().PlayOneShot(Shoot1, volume);
	}
	
	public virtual void Hit () {
		// Values 1 to 3 map to Hit2, Hit3 and Hit4.
		if(random3 == 1) {
			GetComponent<AudioSource>().PlayOneShot(Hit2, volume);
		}
		
		if(random3 == 2) {
			GetComponent<AudioSource>().PlayOneShot(Hit3, volume);
		}
		
		if(random3 == 3) {
			GetComponent<AudioSource>().PlayOneShot(Hit4, volume);
		}
	}
	
	public virtual void Block () {
		if(random3 == 1) {
			GetComponent<AudioSource>().PlayOneShot(Block1, volume);
		}
		
		if(random3 == 2) {
			GetComponent<AudioSource>().PlayOneShot(Block2, volume);
		}
		
		if(random3 == 3) {
			GetComponent<AudioSource>().PlayOneShot(Block3, volume);
		}
	}
	
	
	public virtual void Main () {
	}
}
