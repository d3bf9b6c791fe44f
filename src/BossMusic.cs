using UnityEngine;
using System.Collections;
/// <summary>
/// Swaps level music for boss music while the Respawn-tagged wall reports bossEnabled.
/// </summary>
[System.Serializable]
public class BossMusic : MonoBehaviour
{
	public GameObject levelMusic;
	public GameObject bossMusic;
	public GameObject bossMusic2;
	public bool bossEnabled;
	public bool nonlooping;
	GameObject bossWall;

	public virtual void Start()
	{
		bossWall = GameObject.FindGameObjectWithTag("Respawn");
	}

	public virtual void Update()
	{
		// The wall must carry EndWall; it is read every frame.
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
			bossMusic.SetActive(true);
			// nonlooping starts a coroutine every frame while the boss is active, each switching
			// to bossMusic2 after 58 seconds.
			if (nonlooping)
			{
				StartCoroutine(nextTrack());
			}
		}
		else
		{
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
