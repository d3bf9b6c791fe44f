/*
 * Triggers a single boss encounter once the living players reach this object's x position. Start
 * reads the player count and chosen player from PlayerPrefs and finds the matching player objects.
 * Each Update copies the detected flag from the camera script, refreshes health and alive flags,
 * then checks how close the players are. The first qualifying frame latches bossEnabled, starts
 * bossSpawn and sends a boss message to camera1, so later frames spawn nothing more.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EndWall : MonoBehaviour {

	public bool delay = true;
	public GameObject camera1;
	public float distance = 7;
	public GameObject boss;
	public GameObject bossbar;
	public float closetowall = 1;
	public bool bossEnabled;

	public float health1;
	public float health2;
	public bool player1alive;
	public bool player2alive;
	private GameObject player1;
	private GameObject player2;
	private float players;
	private float firstPlayer;
	public Camera1 targetScript;
	public bool detected;

	public void Start () 
	{
		players = PlayerPrefs.GetFloat("players");	
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");
		
		// players == 2 looks up both heroes; in single player only the hero named by firstPlayer
		// is found, and each later use of a hero is guarded by the same test.
		if(players == 2 || firstPlayer == 1)
			player1 = GameObject.FindGameObjectWithTag("Player");
		if(players == 2 || firstPlayer == 2)
			player2 = GameObject.FindGameObjectWithTag("Player2");

	}

	public void Update () 
	{
		detected = targetScript.detected;
		
		if(players == 2 || firstPlayer == 1)
		{
			PlayerHeath controller = player1.GetComponent(typeof(PlayerHeath)) as PlayerHeath;
			health1 = controller.health;
			if(health1 <= 0)
				player1alive = false;
			if(health1 > 0)
				player1alive = true;
		}
		
		if(players == 2 || firstPlayer == 2)
		{
			PlayerHeath2 controller = player2.GetComponent(typeof(PlayerHeath2)) as PlayerHeath2;
			health2 = controller.health;
			if(health2 <= 0)
				player2alive = false;
			if(health2 > 0)
				player2alive = true;
		}
		
		// && binds tighter than ||, so this reads (solo as hero 1) or (co-op with hero 2 dead).
		// The distance test is one-sided: with closetowall 1 and this object at x 50, any hero x
		// of 49 or more qualifies, including positions past it.
		if(players == 1 && firstPlayer == 1 || players == 2 && !player2alive)
			if((transform.position.x - player1.transform.position.x) <= closetowall)
				if(bossEnabled == false && detected == false)
				{
					bossEnabled = true;
					StartCoroutine(bossSpawn());
					camera1.gameObject.SendMessage("boss", SendMessageOptions.DontRequireReceiver);
				}
		if(players == 1 && firstPlayer == 2 || players == 2 && !player1alive)
			if((transform.position.x - player2.transform.position.x) <= closetowall)
				if(bossEnabled == false && detected == false)
				{
					bossEnabled = true;
					StartCoroutine(bossSpawn());
					camera1.gameObject.SendMessage("boss", SendMessageOptions.DontRequireReceiver);
				}
		// With both heroes alive in co-op, both must be in range; bossEnabled, set by whichever
		// branch fires first, stops a repeat spawn.
		if(players == 2)
			if((transform.position.x - player1.transform.position.x) <= closetowall)
				if((transform.position.x - player2.transform.position.x) <= closetowall)
					if(bossEnabled == false && detected == false)
					{
						bossEnabled = true;
						StartCoroutine(bossSpawn());
						camera1.gameObject.SendMessage("boss", SendMessageOptions.DontRequireReceiver);
					}
			
	}

	public IEnumerator bossSpawn () 
	{
		// With delay, boss and health bar appear together after 5 seconds; without it, the boss
		// appears at once and delayBar shows the bar 2 seconds later.
		if(delay == true)
		{
			yield return new WaitForSeconds(5);
			boss.SetActive(true);
			bossbar.SetActive(true);
		}
		
		else
		{
			boss.SetActive(true);
			StartCoroutine(delayBar());
		}
			
	}
	
	public IEnumerator delayBar () 
	{
		yield return new WaitForSeconds(2);
		bossbar.SetActive(true);
	}

}
