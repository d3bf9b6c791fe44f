/*
 * Counts seconds without input, resets on any key press or vertical axis movement past 0.01, and
 * logs a message every frame once idle time exceeds resetTime.
 */
using UnityEngine;

[System.Serializable]
public class Restart : MonoBehaviour {
	
	public float timer;
	public float resetTime;
	
	public Restart () {
		resetTime = 15;
	}
	
	public virtual void Update () {
		if(Input.GetAxis("Vertical") > 0.01f || Input.GetAxis("Vertical") < -0.01f) {
			resetTimer();
		}
		
		if(Input.anyKeyDown) {
			resetTimer();
		}
		else 
		{
			tick();
		}
		if(!(timer <= resetTime)) {
			Debug.Log("No input detected");
		}
	}
	
	public virtual void resetTimer () {
		timer = 0;
	}
	
	public virtual void tick () {
		timer += Time.deltaTime;
	}
	
	public virtual void Main () {
	}
}
