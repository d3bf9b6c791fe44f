/*
 * Switches on the music object only when the saved musicPlaying flag is 0, then stores 1 so later
 * starts leave the music alone.
 */
using UnityEngine;

[System.Serializable]
public class MusicController : MonoBehaviour {
	
	public GameObject music;
	public float musicPlaying;
	
	// Use this for initialization
	public virtual void Start () {
		
		musicPlaying = PlayerPrefs.GetFloat("musicPlaying");
			
			
			if(musicPlaying == 0) {
				music.SetActive(true);
				musicPlaying = 1;
				PlayerPrefs.SetFloat("musicPlaying", musicPlaying);
			}
			
	}
	
	public virtual void Main () {
	}
}
