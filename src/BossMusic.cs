/*
 * Switches between level and boss music by polling, each frame, the bossEnabled flag of the
 * EndWall on the object tagged Respawn, which Start finds once. Level music plays only while that
 * flag is false.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class BossMusic : MonoBehaviour
{
	public GameObject levelMusic;
	public GameObject bossMusic;
	public GameObject bossMusic2;
	public bool bossEnabled;
	public bool nonlooping;
	GameObject bossWall;
	bool nextTrackStarted;

	public virtual void Start()
	{
		bossWall = GameObject.FindGameObjectWithTag("Respawn");
	}

	public virtual void Update()
	{
		EndWall bossWall2 = (EndWall)bossWall.GetComponent(typeof(EndWall));
		bossEnabled = bossWall2.bossEnabled;
		if (!(bossEnabled))
		{
			levelMusic.SetActive(true);
		}
		else
		{
			levelMusic.SetActive(false);
		}
		if (bossEnabled)
		{
			if (!nextTrackStarted)
				bossMusic.SetActive(true);
			// nonlooping starts one coroutine, switching to bossMusic2 after 58 seconds; from
			// then on bossMusic stays off.
			if (nonlooping && !nextTrackStarted)
			{
				nextTrackStarted = true;
				StartCoroutine(nextTrack());
			}
		}
		else
		{
			// Leaving boss mode turns off only the first boss track; bossMusic2 is left as it is.
			bossMusic.SetActive(false);
		}
	}

	public virtual IEnumerator nextTrack()
	{
		yield return new WaitForSeconds(58);
		bossMusic.SetActive(false);
		bossMusic2.SetActive(true);
	}
}
