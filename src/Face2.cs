/*
 * Sets this object's x to 0 at start when one player is saved, or when two are saved with the
 * second going first; otherwise it keeps its placed position.
 */
using UnityEngine;

[System.Serializable]
public class Face2 : MonoBehaviour {
	
	private float players;
	private float firstPlayer;

	// Use this for initialization
	public virtual void Start () {
		players = PlayerPrefs.GetFloat("players");
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");
		
		if(players == 2 && firstPlayer == 2) {
			transform.position =  new Vector3(0, transform.position.y, transform.position.z);
		}
		
		if(players == 1) {
			transform.position = new Vector3(0, transform.position.y, transform.position.z);
		}
	}
	
	public virtual void Main () {
	}
}
