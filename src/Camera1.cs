using UnityEngine;

[System.Serializable]
public class Camera1 : MonoBehaviour {
	
	public bool bossEnabled;
	public bool detected;
	
	// EndWall sends "boss" to the camera when the boss fight starts.
	public virtual void boss () {
		bossEnabled = true;
	}
}
