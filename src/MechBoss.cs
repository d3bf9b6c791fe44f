/*
 * Drives a boss that patrols four waypoints: it fires a ranged animation at the first, smashes at
 * the second, then moves faster through the third and fourth back to the start, and it swings
 * whenever its scanner reports a player. Update copies each active player's shield state, moves
 * the boss toward the waypoint chosen by nextTarget, and starts coroutines. The coroutines advance
 * nextTarget and use the animator's "Anim" flag and canAttack so that attacks do not overlap. Hits
 * come from five parallel raycasts that share Hit1, and hitDetect turns each hit into damage or
 * shield knockback. Speed and smash delay rise as the health on boss2's GolemHealth falls.
 */
using System;
using UnityEngine.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[Serializable]
public class MechBoss : MonoBehaviour
{
	public GameObject fireWall;
	public GameObject idleBoss;
	public GameObject player1;
	public GameObject player2;
	public GameObject boss2;
	public float smashTime = 3f;
	public float speed;
	public float damage = 15;
	public float attackWait = 1;
	public float animWait;
	private bool facingRight;
	private bool shieldOn;
	public bool frontAttack;
	private bool facingRight2;
	private bool shieldOn2;
	public Animator animator;
	public float range = 1.5f;
	public float playerView;
	/// <summary>
	/// Selects the waypoint: 1 is the ranged stop, 2 is the smash stop, and 3 and 4 are faster legs
	/// that lead back to 1.
	/// </summary>
	private int nextTarget = 1;
	public bool moving = true;
	public Transform target1;
	public Transform target2;
	public Transform target3;
	public Transform target4;
	public Transform boss;
	private float health;
	/// <summary>
	/// Read once in Start, so the health thresholds in Update are fractions of boss2's health at
	/// that moment.
	/// </summary>
	private float maxhealth;
	private bool shooting;
	public BossScanner targetScript;
	private Vector3 lastPos;
	private Vector3 bossVel;
	/// <summary>
	/// Shared by raycast and hitDetect. StartCoroutine runs hitDetect up to its first yield
	/// immediately, so each hit is handled before the next ray overwrites this field.
	/// </summary>
	private RaycastHit Hit1;
	private Vector3 DirectionRay1;
	/// <summary>
	/// Any handled hit, whatever its tag, sets this for 0.1 s. All five rays run in the same frame,
	/// so only the first ray that hits in a swing can deal damage or knockback.
	/// </summary>
	private bool playerhit;
	private bool canAttack = true;
	/// <summary>
	/// Loaded from PlayerPrefs: a value of 2 means both players are present; otherwise firstPlayer
	/// (1 or 2) names the only player.
	/// </summary>
	private float players;
	private float firstPlayer;
	private GolemHealth targetScript4;
	private GameObject SFX;

	// Use this for initialization
	public virtual void  Start (){
		this.SFX = GameObject.FindGameObjectWithTag("SFX");
		idleBoss.SetActive(false);
		animator = (Animator)GetComponent(typeof(Animator));
		players = PlayerPrefs.GetFloat("players");
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");

		if(players == 2 ||  firstPlayer == 1)
			player1 = GameObject.FindGameObjectWithTag("Player");

		if(players == 2 ||  firstPlayer == 2)
			player2 = GameObject.FindGameObjectWithTag("Player2");

		// maxhealth is captured here once, while health is re-read every frame in Update.
		targetScript4 = (GolemHealth)boss2.GetComponent(typeof(GolemHealth));
		maxhealth = targetScript4.health;
	}

	// Update is called once per frame
	public virtual void  Update (){
	// Shield flags are copied every frame so hitDetect sees the current state. For a player not in
	// the game, the flags keep their default of false.
	if(players == 2 ||  firstPlayer == 1){
		var targetScript3 = (Shield)player1.GetComponent(typeof(Shield));
		facingRight = targetScript3.facingRight;	
		shieldOn = targetScript3.shieldOn;
	}
	
	if(players == 2 ||  firstPlayer == 2){	
		var targetScript5 = (Shield2)player2.GetComponent(typeof(Shield2));
		facingRight2 = targetScript5.facingRight;	
		shieldOn2 = targetScript5.shieldOn;
	}
		playerView = targetScript.player;
	
	var deltaPos = boss.position - lastPos;
	lastPos = boss.position;
	bossVel = deltaPos / Time.deltaTime;
	
		// frontAttack is reset to true every frame, and the rays point along the boss's local
		// left.
		frontAttack = true;
		DirectionRay1 = transform.TransformDirection(Vector3.left);
	
		var step =  speed * Time.deltaTime;
		// Waypoints 1 and 2 are approached only while no attack animation holds "Anim". Legs 3 and
		// 4 keep moving during one, at 2.5 times the step: at speed 6 and 60 fps that is 0.1 units
		// per frame versus 0.25.
		if(nextTarget == 1 && !animator.GetBool("Anim") && !animator.GetBool("Death"))
		transform.position = Vector3.MoveTowards(transform.position, target1.position, step);
		if(nextTarget == 2 && !animator.GetBool("Anim") && !animator.GetBool("Death"))
		transform.position = Vector3.MoveTowards(transform.position, target2.position, step);
		if(nextTarget == 3 && !animator.GetBool("Death"))
		transform.position = Vector3.MoveTowards(transform.position, target3.position, step*2.5f);
		if(nextTarget == 4 && !animator.GetBool("Death"))
		transform.position = Vector3.MoveTowards(transform.position, target4.position, step*2.5f);
	
	// Exact equality works because MoveTowards lands exactly on the target once it is within one
	// step. shooting stays true until rocket sets nextTarget to 2, so only one rocket runs per
	// arrival.
	if(transform.position == target1.position && !shooting)
		StartCoroutine(rocket());
	
	// smashMove clears canAttack at once, so it is not restarted on every frame the boss waits
	// here.
	if(transform.position == target2.position && nextTarget == 2 && canAttack == true)
		StartCoroutine(smashMove());

	if(transform.position == target3.position)
		nextTarget = 4;
	
	if(transform.position == target4.position)
		nextTarget = 1;	
	
		health = targetScript4.health;
	// The tiers are checked in order, so the lower one wins. With maxhealth 300: at 150 or below,
	// speed is 6 and smashTime is 2; at 100 or below, both blocks run and leave speed 7 and
	// smashTime 1.5.
	if(maxhealth/2 >= health)
	{
		speed = 6;
		smashTime = 2f;
	}
	if(maxhealth/3 >= health)
	{
		speed = 7;
		smashTime = 1.5f;
	}	
	
		if(playerView > 0 && canAttack == true && !animator.GetBool("Death"))
			StartCoroutine(Attack());

  		// moving is updated below, so the animation chosen here uses the previous frame's value.
  		if(moving == true && !animator.GetBool("Death") && !animator.GetBool("Anim"))
  			animator.Play("WALK");
  	
  		if(transform.position == target1.position || transform.position == target2.position)
  			moving = false;
  		else moving = true;
  		
  		if(moving == false && !animator.GetBool("Anim") && !animator.GetBool("Death"))
  			animator.Play("IDLE");
	}

	/// <summary>
	/// Holds "Anim" through the 1.889 s RANGED clip, then reopens canAttack so melee swings can
	/// happen during the smashTime wait, and finally sends the boss to waypoint 2.
	/// </summary>
	public IEnumerator rocket (){
	if(!animator.GetBool("Death"))
		{
			canAttack = false;
			shooting = true;
			animator.SetBool("Anim", true);
			animator.Play("RANGED");
			
			yield return new WaitForSeconds(1.889f);
			animator.SetBool("Anim", false);
		
			canAttack = true;
			
			yield return new WaitForSeconds(smashTime);
			
			nextTarget = 2;
			shooting = false;
		}
	}
	
	/// <summary>
	/// animWait delays this smash's raycast by 0.5 s to match the impact sound. It is set back to
	/// 0.4 when the smash ends. canAttack stays false here until rocket resets it at waypoint 1, so
	/// the boss does not swing on legs 3 and 4.
	/// </summary>
	public IEnumerator smashMove (){
		canAttack = false;
		animWait = 0.5f;
		if(!animator.GetBool("Death") && !animator.GetBool("Anim"))
		{
			animator.Play("ATTACK2");
			animator.SetBool("Anim", true);
			
			StartCoroutine(raycast());
			
			yield return new WaitForSeconds(0.5f);
			SFX.SendMessage("Smash", null, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(smashTime);
		
		if(!animator.GetBool("Death"))
		{
			// RESET plays for 0.2 s before "Anim" is released, so Update does not start WALK too
			// early.
			animator.Play("RESET");	
			yield return new WaitForSeconds(0.2f);
			animator.SetBool("Anim", false);
			animWait = 0.4f;
			nextTarget = 3;
		}
	}
	}
	
	/// <summary>
	/// One melee swing: ATTACK1 holds "Anim" for 0.66 s, then attackWait adds a cooldown before
	/// canAttack is true again. The swing's raycast fires after the current animWait.
	/// </summary>
	public IEnumerator Attack (){
		canAttack = false;
		if(!animator.GetBool("Death"))
		{
			animator.Play("ATTACK1");
			animator.SetBool("Anim", true);
			StartCoroutine(raycast());
			SFX.SendMessage("Swing", null, SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(0.66f);
			animator.SetBool("Anim", false);
			yield return new WaitForSeconds(attackWait);
			canAttack = true;
		}
	}
	
	/// <summary>
	/// After animWait, casts five rays of length range along DirectionRay1. Their starts are offset
	/// along z by +0.6, 0, -0.8, -1.2 and -1.6 from the boss, so a tall target can be hit at
	/// several heights.
	/// </summary>
	public IEnumerator raycast(){
		yield return new WaitForSeconds(animWait);
		Vector3 rayPositionUp = transform.position + new Vector3 (0,0,0.6f);
		Vector3 rayPositionDown = transform.position - new Vector3 (0,0,0.8f);
		Vector3 rayPositionDown2 = transform.position - new Vector3 (0,0,1.2f);
		Vector3 rayPositionDown3 = transform.position - new Vector3 (0,0,1.6f);
		Vector3 rayPosition = transform.position;
		Debug.DrawRay(rayPosition, DirectionRay1 * range, Color.blue);
		Debug.DrawRay(rayPositionUp, DirectionRay1 * range, Color.blue);
		Debug.DrawRay(rayPositionDown, DirectionRay1 * range, Color.blue);
		// Inverting 1 << 8 lets the rays hit every layer except layer 8.
		int layerMask = 1 << 8;
		layerMask = ~layerMask;
		if(Physics.Raycast(rayPositionUp, DirectionRay1, out Hit1, range, layerMask))
			StartCoroutine(hitDetect());
		if(Physics.Raycast(rayPositionDown, DirectionRay1, out Hit1, range, layerMask))
			StartCoroutine(hitDetect());
		if(Physics.Raycast(rayPositionDown2, DirectionRay1, out Hit1, range, layerMask))
			StartCoroutine(hitDetect());
		if(Physics.Raycast(rayPositionDown3, DirectionRay1, out Hit1, range, layerMask))
			StartCoroutine(hitDetect());
		if(Physics.Raycast(rayPosition, DirectionRay1, out Hit1, range, layerMask))
			StartCoroutine(hitDetect());
	}
	
	/// <summary>
	/// With frontAttack true, three branches cover shield off, shield on facing left, and shield on
	/// facing right. They never overlap, so a ray that reaches the player's own collider always
	/// deals one dose of damage; blocking happens only when the ray strikes a Shield-tagged
	/// collider.
	/// </summary>
	public IEnumerator hitDetect(){
			if(Hit1.collider.gameObject.tag == "Player"){
				if(shieldOn == false && frontAttack == true && playerhit == false ){
					Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);					
					Hit1.collider.gameObject.SendMessage("farleft", null, SendMessageOptions.DontRequireReceiver);
				}
				if(frontAttack == true && facingRight == false && shieldOn == true && playerhit == false ){
					Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);					
					Hit1.collider.gameObject.SendMessage("farleft", null, SendMessageOptions.DontRequireReceiver);
				}
				if(frontAttack == false && facingRight == true && shieldOn == true && playerhit == false ){
					Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
					Hit1.collider.gameObject.SendMessage("farleft", null, SendMessageOptions.DontRequireReceiver);
				}
				if(frontAttack == true && shieldOn == true && facingRight == true && playerhit == false ){
					Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);					
					Hit1.collider.gameObject.SendMessage("farleft", null, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			
			if(Hit1.collider.gameObject.tag == "Player2"){
				if(shieldOn2 == false && frontAttack == true && playerhit == false ){
					Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);					
					Hit1.collider.gameObject.SendMessage("farleft", null, SendMessageOptions.DontRequireReceiver);
				}
				if(frontAttack == true && facingRight2 == false && shieldOn2 == true && playerhit == false ){
					Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);					
					Hit1.collider.gameObject.SendMessage("farleft", null, SendMessageOptions.DontRequireReceiver);
				}
				if(frontAttack == false && facingRight2 == true && shieldOn2 == true && playerhit == false ){
					Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
					Hit1.collider.gameObject.SendMessage("farleft", null, SendMessageOptions.DontRequireReceiver);
				}
				if(frontAttack == true && shieldOn2 == true && facingRight2 == true && playerhit == false ){
					Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);					
					Hit1.collider.gameObject.SendMessage("farleft", null, SendMessageOptions.DontRequireReceiver);
				}
			}
					
			// The Block sound plays on every shield hit, even when playerhit suppresses the
			// knockback. The shield's parent tag decides which player is knocked and has its
			// shield broken.
			if(Hit1.collider.gameObject.tag == "Shield"){
				SFX.SendMessage("Block", null, SendMessageOptions.DontRequireReceiver);
				if(Hit1.transform.parent.gameObject.tag == "Player"){
					if(frontAttack == true && playerhit == false ){	
							player1.gameObject.SendMessage("knockleft", null, SendMessageOptions.DontRequireReceiver);
							player1.SendMessage("shieldBreak", null, SendMessageOptions.DontRequireReceiver);
						}
					if(frontAttack == false && playerhit == false ){
							player1.gameObject.SendMessage("knockright", null, SendMessageOptions.DontRequireReceiver);
							player1.SendMessage("shieldBreak", null, SendMessageOptions.DontRequireReceiver);
						}
					}
				if(Hit1.transform.parent.gameObject.tag == "Player2"){
					if(frontAttack == true && playerhit == false ){	
							player2.gameObject.SendMessage("knockleft", null, SendMessageOptions.DontRequireReceiver);
							player2.SendMessage("shieldBreak", null, SendMessageOptions.DontRequireReceiver);
						}
					if(frontAttack == false && playerhit == false ){
							player2.gameObject.SendMessage("knockright", null, SendMessageOptions.DontRequireReceiver);
							player2.SendMessage("shieldBreak", null, SendMessageOptions.DontRequireReceiver);
						}
				}			
			}
		// Set after all tag checks, so later rays in the same frame see it and skip their effects.
		playerhit = true;
		yield return new WaitForSeconds(0.1f);
		playerhit = false;
	}
}
