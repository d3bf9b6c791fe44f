using UnityEngine;

[System.Serializable]
public class Music : MonoBehaviour {
	
	// Use this for initialization
	public AudioSource nk ;
	public float volume;
	public virtual void Start () {
		volume = PlayerPrefs.GetFloat("music");
		nk = GetComponent<AudioSource>();
		nk.volume = volume;
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
	// Re-read every frame so a changed "music" setting applies at once; a missing key gives volume
	// 0.
	volume = PlayerPrefs.GetFloat("music");
		nk.volume = volume;
	}
	
	public virtual void Main () {
	}
}
