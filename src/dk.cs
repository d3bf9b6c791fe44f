using UnityEngine;

[System.Serializable]
public class dk : MonoBehaviour {
	
	public float distance;
	public dk () {
		// Default offset of 5; a value saved in the scene replaces it.
		distance = 5;
	}
	
	// Use this for initialization
	public virtual void Start () {
	GameObject PauseMenu = GameObject.FindGameObjectWithTag("Pause");
		// Placed once, distance to the right of the object tagged "Pause", and not moved again.
		transform.position =  new Vector3(PauseMenu.transform.position.x + distance, transform.position.y, transform.position.z);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
}
