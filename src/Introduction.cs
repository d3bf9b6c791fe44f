/*
 * Keeps this object trailing the main camera along x every frame, one unit behind normally and two
 * while powerup is true.
 */
using UnityEngine;

[System.Serializable]
public class Introduction : MonoBehaviour {
	
	public GameObject player;
	
	public bool powerup= false;
	
	// Use this for initialization
	public virtual void Start () {
		player = GameObject.FindWithTag("MainCamera");
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(!powerup) {
			transform.position =  new Vector3(player.transform.position.x - 1, transform.position.y, transform.position.z);
		}
		
		// Example: with the camera at x 10, this object sits at x 9, or at x 8 with powerup.
		if(powerup == true) {
			transform.position = new Vector3(player.transform.position.x - 2, transform.position.y, transform.position.z);
		}
	}
	
	public virtual void Main () {
	}
}
