/*
 * Sends healthPowerup to any player touching this trigger, then removes the pickup.
 */
using UnityEngine;
[System.Serializable]
public class HealthDrop : MonoBehaviour
{

	public virtual void OnTriggerEnter(Collider meat)
	{
		if ((meat.gameObject.tag == "Player") || (meat.gameObject.tag == "Player2"))
		{
			meat.SendMessage("healthPowerup", null, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
	}
}
