/*
 * Sets this object's x position once at start from saved player settings, leaving y and z where
 * they were placed.
 */
using UnityEngine;

[System.Serializable]
public class Face1 : MonoBehaviour {
	
	private float players;
	private float firstPlayer;

	// Use this for initialization
	public virtual void Start () {
		players = PlayerPrefs.GetFloat("players");
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");
		
		// With two players and the second going first, the object moves to x 4.01; missing keys
		// read as 0, so then nothing moves.
		if(players == 2 && firstPlayer == 2) {
			transform.position =  new Vector3(4.01f, transform.position.y, transform.position.z);
		}
		
		if(players == 1) {
			transform.position = new Vector3(0, transform.position.y, transform.position.z);
		}
	}
	
	public virtual void Main () {
	}
}
