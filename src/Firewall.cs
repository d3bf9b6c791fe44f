/*
 * Damages players who enter its trigger and, while knockleft is set, also sends them shortleft. It
 * plays the FADE animation when Fade is called. Player objects are looked up by tag in Start,
 * according to the players and firstPlayer preferences.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Firewall : MonoBehaviour
{
	public GameObject player1;
	public GameObject player2;
	public float damage;
	public bool knockleft;
	Animator animator;
	float players;
	float firstPlayer;

	public virtual void Start()
	{
		animator = (Animator)GetComponent(typeof(Animator));
		players = PlayerPrefs.GetFloat("players");
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");
		if ((players == 2) || (firstPlayer == 1))
		{
			player1 = GameObject.FindGameObjectWithTag("Player");
		}
		if ((players == 2) || (firstPlayer == 2))
		{
			player2 = GameObject.FindGameObjectWithTag("Player2");
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		Debug.Log("COLLISION");
		// The collider's tag only selects which stored player receives the messages; they go to
		// the object found in Start.
		if (other.tag == "Player")
		{
			player1.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			if (knockleft)
			{
				player1.SendMessage("shortleft", null, SendMessageOptions.DontRequireReceiver);
			}
		}
		if (other.tag == "Player2")
		{
			player2.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			if (knockleft)
			{
				player2.SendMessage("shortleft", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void Fade()
	{
		animator.Play("FADE");
	}

	/// <summary>
	/// knockleft defaults to true, and a value set in the Inspector replaces it.
	/// </summary>
	public Firewall()
	{
		knockleft = true;
	}
}
