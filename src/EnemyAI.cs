/*
 * Drives one enemy that walks toward a hero, swings at close range and, for a random share of
 * enemies, fires one projectile. Start reads the player setup from PlayerPrefs, finds the heroes,
 * picks a first target and rolls canShoot. Update recomputes crowding, hero shield and health
 * state, picks the target, scales stats for co-op, moves, starts attacks and flips facing. A swing
 * runs Attack, then raycast after animWait, then hitDetect, which turns the hit and the hero's
 * shield state into damage, knockback and sound messages. While the animator's Anim bool is true
 * the enemy neither walks nor starts another swing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnemyAI : MonoBehaviour {
	
	public Transform target;
	private GameObject SFX;
	public float twoplayerMulti;
	public float speed;
	public float damage = 15;
	public float rangedPercentage;
	public float MaxDist = 15;
	public float MinDist = 1.5f;
	public float attackWait = 1;
	public float animWait;
	public bool frontAttack;
	private float Sight;
	public float range = 1.5f;
	public float shootForce;
	public Transform bulletPrefab;
	public Transform myMuzzle;
	public Vector3 right;
	public Vector3 left;
	private GameObject camera1;
	private Animator animator;
	
	/// <summary>
	/// Cleared in Update when a swing is queued and set again only by CoolDown, which both paths of
	/// Attack start.
	/// </summary>
	private bool canAttack = true;
	private bool canShoot;
	private bool facingRight;
	private bool shieldOn;
	private bool facingRight2;
	private bool shieldOn2;
	private Shield targetScript2;
	private Shield2 targetScript3;
	private Vector3 DirectionRay1;
	private bool playerhit;
	private RaycastHit Hit1;
	private GameObject Hero;
	private GameObject Hero2;
	
	private float players;
	private float firstPlayer;
	
	private bool player1alive;
	private bool player2alive;
	private bool twoAlive;
	/// <summary>
	/// True while speed and damage hold their base values; it keeps the co-op multiplier from being
	/// applied or removed twice for one change.
	/// </summary>
	private bool low = true;
	private UnityScript.Lang.Array heroes = new UnityScript.Lang.Array();
	private float minDistance;
	private Transform closest;
	private Collider[] hitColliders;
	public Vector3 center;
	private float enemies;
	private float radius = 1f;
	private bool canMove = true;
	
	public void Start () {
	
		SFX = GameObject.FindGameObjectWithTag("SFX");
		
		players = PlayerPrefs.GetFloat("players");
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");
		
		camera1 = GameObject.FindGameObjectWithTag("MainCamera");
		animator = GetComponent(typeof(Animator)) as Animator;
		
		if(players == 2 || firstPlayer == 1)
		{
			Hero = GameObject.FindGameObjectWithTag("Player");
			player1alive = true;
		}
		
		if(players == 2 || firstPlayer == 2)
		{
			Hero2 = GameObject.FindGameObjectWithTag("Player2");
			player2alive = true;
			// heroes ends up holding Hero at index 0 and Hero2 at index 1. It is filled only in co-op
			// and only read when players == 2.
			heroes.Push(Hero);
			heroes[1] = Hero2;
		}
		
		// In co-op the first target is hero 1; Update retargets every frame.
		if(players == 1 && firstPlayer == 1)
			target = Hero.transform;
		
		if(players == 1 && firstPlayer == 2)
			target = Hero2.transform;
		
		if(players == 2)
			target = Hero.transform;		
		
		Camera1 targetScript1 = camera1.GetComponent(typeof(Camera1)) as Camera1;
		var bossEnable = targetScript1.bossEnabled;
		
		// Rolled once per enemy: with rangedPercentage 0.3 about 30% of enemies can shoot, and
		// none that spawn while the camera script reports bossEnabled.
		if(Random.value < rangedPercentage && bossEnable == false) canShoot = true;
		else canShoot = false;
		
		
	}
	
	public void Update () 
	{
		// OverlapSphere also returns this enemy's own collider. Each Enemy-tagged hit adds 0.5, so
		// enemies == 1 means two tagged colliders; above 1, movement stops, and at 1 or less it
		// resumes.
		hitColliders = Physics.OverlapSphere(this.transform.position, radius);
		enemies = 0;
		Scan();
		if(enemies > 1)
			canMove = false;
		if(enemies <= 1)
			canMove = true;
		
		// Shield and health are read from the hero's components every frame; in this method the
		// alive flags only go from true to false.
		if(players == 2 || firstPlayer == 1)
		{
			var shieldScript = Hero.GetComponent(typeof(Shield)) as Shield;
			facingRight = shieldScript.facingRight;
			shieldOn = shieldScript.shieldOn;
			var controller = Hero.GetComponent(typeof(PlayerHeath)) as PlayerHeath;
				if(controller.health <= 0)
					player1alive = false;
		}
		
		if(players == 2 || firstPlayer == 2)
		{
			var shieldScript2 = Hero2.GetComponent(typeof(Shield2)) as Shield2;
			facingRight2 = shieldScript2.facingRight;
			shieldOn2 = shieldScript2.shieldOn;
			var controller = Hero2.GetComponent(typeof(PlayerHeath2)) as PlayerHeath2;
				if(controller.health <= 0)
					player2alive = false;
		}
		
		if(players == 2)
			if(player1alive)
				if(player2alive)
				{
					// minDistance is reset each frame, so the target is the nearer hero now.
					minDistance = Mathf.Infinity;
					// Example: heroes 3 and 5 units away make the one at 3 the target.
					foreach(GameObject hero in heroes){
						var dist = Vector3.Distance(gameObject.transform.position, hero.transform.position);
						if(dist < minDistance){
						closest = hero.transform;
						minDistance = dist;
						}
					}
					target = closest;
				}
		
				// With one hero dead the other is targeted; if both are dead the second test runs
				// last, so Hero2 is the target.
				if(players == 2)
					if(player2alive == false)
						target = Hero.transform;
				if(players == 2)
					if(player1alive == false)
						target = Hero2.transform;
		
		if(players == 2 && player1alive && player2alive)
			twoAlive = true;
		else
			twoAlive = false;
		
		// Example: speed 3 and damage 15 with twoplayerMulti 1.5 become 4.5 and 22.5 while both
		// heroes live, and divide back to 3 and 15 when one dies.
		if(twoAlive == true) 
		{
			if(low == true)
			{
				low = false;
				speed *= twoplayerMulti;
				damage *= twoplayerMulti;
			}
		}
		
		if(twoAlive == false) 
		{
			if(low == false)
			{
				low = true;	
				speed /= twoplayerMulti;
				damage /= twoplayerMulti;
			}
		}
		
		// Once the camera has passed this enemy, its chase range measured from the camera rises to
		// 100 and is not lowered again here.
		if(camera1.transform.position.x - this.transform.position.x > 0)
			MaxDist = 100;
		
			if(target == Hero)
			{
			var shieldScript = Hero.GetComponent(typeof(Shield)) as Shield;
			facingRight = shieldScript.facingRight;
			shieldOn = shieldScript.shieldOn;
			}
		
			if(target == Hero2)
			{
			var shieldScript2 = Hero2.GetComponent(typeof(Shield2)) as Shield2;
			facingRight = shieldScript2.facingRight;
			shieldOn = shieldScript2.shieldOn;	
			}
		
		// frontAttack means the enemy is to the right of its target and strikes leftward; at equal
		// x the previous value is kept.
		if(this.transform.position.x > target.transform.position.x )
			frontAttack = true;
		
		if(this.transform.position.x < target.transform.position.x )
			frontAttack = false;
		
		var step = speed * Time.deltaTime;
		
		// Inside MinDist the enemy idles and queues a swing; the Anim and Death checks keep it
		// from doing so during an attack or after death.
		if(Vector3.Distance(this.transform.position, target.position) <= MinDist)
			if(animator.GetBool("Anim") == false)
				if(animator.GetBool("Death") == false)
				{
					animator.Play("IDLE");
					if(canAttack == true)
					{
						canAttack = false;
						StartCoroutine(Attack());
					}
				}	
		
		// Walking needs all of these: within MaxDist of the camera, at least MinDist from the
		// target, no attack or death animation, and not crowded.
		if(Vector3.Distance(this.transform.position, camera1.transform.position) <= MaxDist)
			if(Vector3.Distance(this.transform.position, target.position) >= MinDist)
				if(animator.GetBool("Anim") == false)
					if(animator.GetBool("Death") == false)
						if(canMove == true)
						{
						this.transform.position = Vector3.MoveTowards(this.transform.position, target.position, step);
						animator.Play("WALK");
						}
		
		//Ranged
		if(canShoot == true)
		{
			// Ranged clears canShoot as soon as it starts, so a shooting enemy fires at most once,
			// the first time its target is within 8 units.
			Sight = 8;
			if(Vector3.Distance(this.transform.position, target.position) <= Sight)
				if(animator.GetBool("Death") == false)
					if(canShoot == true)
							StartCoroutine(Ranged());
		}
		
		// localScale mirrors the model; TransformDirection uses rotation, not scale, so the ray
		// direction comes from this explicit left or right choice.
		if(frontAttack == false)
			if(animator.GetBool("Death") == false)
			{
				transform.localScale = right; 
				DirectionRay1 = transform.TransformDirection(Vector3.right);
			}
		
		if(frontAttack == true)
			if(animator.GetBool("Death") == false)
			{
				transform.localScale = left;
				DirectionRay1 = transform.TransformDirection(Vector3.left);
			}
	}
	
	public IEnumerator Attack () 
	{
		// The swing begins attackWait seconds after the enemy comes into range; if it has died or
		// is already animating by then, only the cooldown runs.
		yield return new WaitForSeconds(attackWait);
		
		Debug.Log("ATTACK");
		if(animator.GetBool("Death") == false)
			if(animator.GetBool("Anim") == false)
			{
				if(Random.value < 0.5f)
			{
				animator.Play("ATTACK1");
				animator.SetBool("Anim", true);
			}
				
			else
			{
				animator.Play("ATTACK2");
				animator.SetBool("Anim", true);
			}
					
			StartCoroutine(raycast());	
			// CoolDown is started by name so Flash can stop it with StopCoroutine by name.
			StartCoroutine("CoolDown", 2f);
			SFX.SendMessage("Swing", SendMessageOptions.DontRequireReceiver);
			
			// Anim stays true for another attackWait, holding the enemy in place until the swing
			// ends.
			yield return new WaitForSeconds(attackWait);
			
			animator.SetBool("Anim", false);	
		}
			else
				StartCoroutine("CoolDown", 2f);
	}
	
	/// <summary>
	/// Holds canAttack false for attackWait seconds, then allows the next swing.
	/// </summary>
	public IEnumerator CoolDown (float someParameter) 
	{
		canAttack = false;
		yield return new WaitForSeconds(attackWait);
		canAttack = true;
	}
	
	/// <summary>
	/// Restarting the cooldown pushes the next possible swing to a full attackWait after this call.
	/// </summary>
	public void Flash () 
	{	
		StopCoroutine("CoolDown");
		StartCoroutine("CoolDown", 2f);
	}
	
	public void Scan(){ 
	   foreach (Collider c in hitColliders) {
	       if(c.gameObject.tag == "Enemy") enemies += .5f;
	   }
	}
	
	/// <summary>
	/// Waits animWait so the hit lands partway through the swing, then casts three parallel rays
	/// 0.4 units apart in z along the facing, each range units long.
	/// </summary>
	public IEnumerator raycast () 
	{
		yield return new WaitForSeconds(animWait);
		Vector3 rayPositionUp = transform.position + new Vector3(0,0,.4f);
		Vector3 rayPositionDown = transform.position - new Vector3(0,0,.4f);
		Vector3 rayPosition = transform.position;
		Debug.DrawRay (rayPosition, DirectionRay1 * range, Color.blue);
		Debug.DrawRay (rayPositionUp, DirectionRay1 * range, Color.blue);
		Debug.DrawRay (rayPositionDown, DirectionRay1 * range, Color.blue);
			
		// Each cast overwrites Hit1, and the hitDetect it starts runs to its first yield at once,
		// so it reads that ray's hit. The first one to run sets playerhit whatever it hit, so
		// later rays of the same swing do nothing.
		if(Physics.Raycast (rayPositionUp, DirectionRay1, out Hit1, range)) StartCoroutine(hitDetect());
		if(Physics.Raycast (rayPositionDown, DirectionRay1, out Hit1, range)) StartCoroutine(hitDetect());
		if(Physics.Raycast (rayPosition, DirectionRay1, out Hit1, range))	StartCoroutine(hitDetect());
	}
	
	public IEnumerator hitDetect () 
	{
	// For a hero, the outcome depends on shield and facing: with the shield off, or on but facing
	// away from the enemy, the hero takes damage and knockback; with the shield raised toward the
	// enemy, only knockback and a block sound. Knockback is away from the enemy, left when
	// frontAttack is true.
	if(Hit1.collider.gameObject.tag == "Player")
	{
		if(!shieldOn && frontAttack == true)
			if(playerhit == false)
			{
				Hit1.collider.gameObject.SendMessage("ApplyDamage",damage, SendMessageOptions.DontRequireReceiver);
				Hit1.collider.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
			}	
	
		if(!shieldOn && !frontAttack)
			if(playerhit == false)
			{
				Hit1.collider.gameObject.SendMessage("ApplyDamage",damage, SendMessageOptions.DontRequireReceiver);
				Hit1.collider.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
			}
	
		if(frontAttack == true && facingRight == false)
			if(shieldOn == true)
				if(playerhit == false)
				{
					Hit1.collider.gameObject.SendMessage("ApplyDamage",damage, SendMessageOptions.DontRequireReceiver);
					Hit1.collider.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
				}
	
		if(frontAttack == false && facingRight == true)
			if(shieldOn == true)
				if(playerhit == false)
				{
					Hit1.collider.gameObject.SendMessage("ApplyDamage",damage, SendMessageOptions.DontRequireReceiver);
					Hit1.collider.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
				}
	
		if(frontAttack == true)
			if(shieldOn == true)
				if(facingRight == true)
					if(playerhit == false)
					{
						Hit1.collider.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
						SFX.SendMessage("Block", SendMessageOptions.DontRequireReceiver);
					}
	
		if(frontAttack == false)
			if(shieldOn == true)
				if(facingRight == false)
					if(playerhit == false)
					{
						Hit1.collider.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
						SFX.SendMessage("Block", SendMessageOptions.DontRequireReceiver);
					}
	}
	
	// The same rules for the second hero, using its own shield and facing fields.
	if(Hit1.collider.gameObject.tag == "Player2")
	{
		if(!shieldOn2 && frontAttack == true)
			if(playerhit == false)
			{
				Hit1.collider.gameObject.SendMessage("ApplyDamage",damage, SendMessageOptions.DontRequireReceiver);
				Hit1.collider.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
			}	
	
		if(!shieldOn2 && !frontAttack)
			if(playerhit == false)
			{
				Hit1.collider.gameObject.SendMessage("ApplyDamage",damage, SendMessageOptions.DontRequireReceiver);
				Hit1.collider.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
			}
	
		if(frontAttack == true && facingRight2 == false)
			if(shieldOn2 == true)
				if(playerhit == false)
				{
					Hit1.collider.gameObject.SendMessage("ApplyDamage",damage, SendMessageOptions.DontRequireReceiver);
					Hit1.collider.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
				}
	
		if(frontAttack == false && facingRight2 == true)
			if(shieldOn2 == true)
				if(playerhit == false)
				{
					Hit1.collider.gameObject.SendMessage("ApplyDamage",damage, SendMessageOptions.DontRequireReceiver);
					Hit1.collider.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
				}
	
		if(frontAttack == true)
			if(shieldOn2 == true)
				if(facingRight2 == true)
					if(playerhit == false)
					{
						Hit1.collider.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
						SFX.SendMessage("Block", SendMessageOptions.DontRequireReceiver);
					}
	
		if(frontAttack == false)
			if(shieldOn2 == true)
				if(facingRight2 == false)
					if(playerhit == false)
					{
						Hit1.collider.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
						SFX.SendMessage("Block", SendMessageOptions.DontRequireReceiver);
					}
	}

	// A hit on a shield collider is always a block, and the knockback goes to the current target
	// rather than to the object hit.
	if(Hit1.collider.gameObject.tag == "Shield")
	{
		SFX.SendMessage("Block", SendMessageOptions.DontRequireReceiver);
		
		if(frontAttack == true)
				if(playerhit == false)
					target.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
		
		if(frontAttack == false)
				if(playerhit == false)
					target.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
	}
	
		// playerhit stays true for 0.1 s, which covers the other rays of this swing.
		playerhit = true;
	
	yield return new WaitForSeconds(.1f);
	
		playerhit = false;
	}

	public IEnumerator Ranged () 
	{
		// Cleared before anything else so the check in Update cannot start a second shot on the
		// next frame.
		canShoot = false;
		
		if(animator.GetBool("Death") == false)
		{
			animator.SetBool("Anim", true);
			animator.Play("RANGED");
		
			// The projectile appears 0.6 s into the RANGED animation, one unit above the muzzle,
			// and ignores the shooter's own collider.
			yield return new WaitForSeconds(.6f);
		
			Transform bullet = Instantiate(bulletPrefab, myMuzzle.transform.position + Vector3.up, Quaternion.identity) as Transform;	
			Physics.IgnoreCollision(bullet.GetComponent<Collider>(), gameObject.GetComponent<Collider>());
			
			// When the target is to the left, the force points along negative transform.right.
			if(frontAttack == true)
			{
				// The force is scaled by the fixed physics step, so the bullet speed does not
				// change with the frame rate.
				bullet.GetComponent<Rigidbody>().AddForce(transform.right * -1 *shootForce * Time.fixedDeltaTime);	
				
				StartCoroutine(RangedAfter());
			}
			
			if(frontAttack == false)
			{
				bullet.GetComponent<Rigidbody>().AddForce(transform.right * shootForce * Time.fixedDeltaTime);
				
				StartCoroutine(RangedAfter());
			}
			
		}
				
}
	
	/// <summary>
	/// Ends the ranged pose 0.6 s after the shot, which lets the enemy walk again.
	/// </summary>
	public IEnumerator RangedAfter () 
	{
		yield return new WaitForSeconds(.6f);
		
		animator.SetBool("Anim", false);	
	}
	
}
