/*
 * Shows an enemy's intro once. When an active player gets within distance of the enemy on x, time
 * nearly stops, the players are sent pause, blackCircle appears and the unlock level is saved
 * under EI. After the delay from wait(), any key or Roll2 resumes play unless the Pause script is
 * paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
[System.Serializable]
public class EnemyIntro : MonoBehaviour
{
	public float currentLevel;
	float enemyIntro;
	float levelsUnlocked;
	public GameObject Hero;
	public GameObject Hero2;
	public GameObject blackCircle;
	public float distance;
	public float time;
    public bool enabled1;
	public bool waited;
	public bool paused;
	public Pause targetScript;
	float players;
	float firstPlayer;

	public virtual void Start()
	{
		enemyIntro = PlayerPrefs.GetFloat("EI");
		levelsUnlocked = PlayerPrefs.GetFloat("levelsUnlocked");
		players = PlayerPrefs.GetFloat("players");
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");
		if ((players == 2) || (firstPlayer == 1))
		{
			Hero = GameObject.FindGameObjectWithTag("Player");
		}
		if ((players == 2) || (firstPlayer == 2))
		{
			Hero2 = GameObject.FindGameObjectWithTag("Player2");
		}
	}

	public virtual void Update()
	{
		// Storing levelsUnlocked under EI makes this check fail on later loads whenever
		// levelsUnlocked is at least currentLevel, so the intro is not shown again.
		if (enemyIntro < currentLevel)
		{
			paused = targetScript.paused;
			if ((players == 2) || (firstPlayer == 1))
			{
				// The test is signed, so it holds when the enemy is to the right of the hero by at
				// most distance, and also anywhere to its left.
				if (((transform.position.x - Hero.transform.position.x) <= distance) && !(enabled1))
				{
					Time.timeScale = 0.0000001f;
					Hero.SendMessage("pause", null, SendMessageOptions.DontRequireReceiver);
					if (players == 2)
					{
						Hero2.SendMessage("pause", null, SendMessageOptions.DontRequireReceiver);
					}
					enabled1 = true;
					blackCircle.SetActive(true);
					PlayerPrefs.SetFloat("EI", levelsUnlocked);
					StartCoroutine(wait());
				}
			}
			if ((players == 2) || (firstPlayer == 2))
			{
				if (((transform.position.x - Hero2.transform.position.x) <= distance) && !(enabled1))
				{
					Time.timeScale = 0.0000001f;
					Hero2.SendMessage("pause", null, SendMessageOptions.DontRequireReceiver);
					if (players == 2)
					{
						Hero.SendMessage("pause", null, SendMessageOptions.DontRequireReceiver);
					}
					enabled1 = true;
					blackCircle.SetActive(true);
					PlayerPrefs.SetFloat("EI", levelsUnlocked);
					StartCoroutine(wait());
				}
			}
			if ((((Input.anyKey && enabled1) && waited) && !(paused)) || ((Input.GetButton("Roll2") && enabled1) && waited) && !paused)
			{
				if ((players == 2) || (firstPlayer == 1))
				{
					Hero.SendMessage("resume", null, SendMessageOptions.DontRequireReceiver);
				}
				if ((players == 2) || (firstPlayer == 2))
				{
					Hero2.SendMessage("resume", null, SendMessageOptions.DontRequireReceiver);
				}
				Time.timeScale = 1;
				blackCircle.SetActive(false);
			}
		}
	}
	public virtual IEnumerator wait()
	{
		// WaitForSeconds counts scaled time, so multiplying by the near-zero scale gives roughly
		// time real seconds. With time 2 it waits 0.0000002 scaled seconds, which takes about 2 s
		// at that scale.
		yield return new WaitForSeconds(time * Time.timeScale);
		waited = true;
	}
}
