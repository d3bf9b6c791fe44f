/*
 * Tracks an enemy's health and death. Update copies each active player's current hit values from
 * their attack components. The damage methods subtract the value for the attacking player and
 * record who hit last. Death, started once when health reaches 0, pushes the enemy back, awards
 * experience and disables its box colliders, and the Death animator bool then blocks all later
 * damage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
[System.Serializable]
public class Health : MonoBehaviour
{
	public float health;
	public Animator animator;
	public float damageTime;
	public bool dead;
	public bool boss;
	GameObject SFX;
	public float LightHit;
	public float StrongHit;
	public float PistolHit;
	public float LightHit2;
	public float StrongHit2;
	public float PistolHit2;
	public GameObject Hero;
	public GameObject Hero2;
	public float expAmount;
	public float knockDistance;
	float playerHit;
	float players;
	float firstPlayer;

	public Health()
	{
		health = 100f;
		damageTime = 0.183f;
	}

	public virtual void Start()
	{
		SFX = GameObject.FindGameObjectWithTag("SFX");
		animator = (Animator)GetComponent(typeof(Animator));
		players = PlayerPrefs.GetFloat("players");
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");
		// With two players, normal enemies give 1.5 times the experience and bosses get 1.5 times
		// the health, so 100 becomes 150.
		if ((players == 2) && !(boss))
		{
			expAmount = expAmount * 1.5f;
		}
		if ((players == 2) && boss)
		{
			health = health * 1.5f;
		}
	}

	public virtual void Update()
	{
		if ((players == 2) || (firstPlayer == 1))
		{
			Hero = GameObject.FindGameObjectWithTag("Player");
			Attack attack1 = (Attack)Hero.GetComponent(typeof(Attack));
			LightHit = attack1.LightHit;
			StrongHit = attack1.StrongHit;
			PistolHit = attack1.PistolHit;
		}
		if ((players == 2) || (firstPlayer == 2))
		{
			Hero2 = GameObject.FindGameObjectWithTag("Player2");
			Attack2 attack2 = (Attack2)Hero2.GetComponent(typeof(Attack2));
			PlayerHeath2 hero2Health = (PlayerHeath2)Hero2.GetComponent(typeof(PlayerHeath2));
			// Player 2's hit values stop updating once its health is 0 or lower, so the last ones
			// read are kept.
			if (!(hero2Health.health <= 0))
			{
				LightHit2 = attack2.LightHit;
				StrongHit2 = attack2.StrongHit;
				PistolHit2 = attack2.PistolHit;
			}
		}
		// dead makes Death start only once, even though health stays at or below 0 on later
		// frames.
		if ((health <= 0) && !(dead))
		{
			dead = true;
			StartCoroutine(Death());
		}
	}

	/// <summary>
	/// The amount argument is not read; the subtraction uses the LightHit value copied from player
	/// 1 in Update.
	/// </summary>
	public virtual void LightDamage(float amount)
	{
		if (!animator.GetBool("Death"))
		{
			// playerHit chooses which hero knockback pushes away from and which player gets
			// experience in Death.
			playerHit = 1;
			knockback();
			health -= LightHit;
			animator.SetBool("Anim", true);
			animator.Play("DAMAGE");
			StartCoroutine(wait());
		}
	}

	public virtual void StrongDamage(float amount)
	{
		if (!animator.GetBool("Death"))
		{
			playerHit = 1;
			knockback();
			health -= StrongHit;
			animator.SetBool("Anim", true);
			animator.Play("DAMAGE");
			StartCoroutine(wait());
		}
	}

	public virtual void PistolDamage(float amount)
	{
		if (!animator.GetBool("Death"))
		{
			playerHit = 1;
			knockback();
			health -= PistolHit;
			animator.SetBool("Anim", true);
			animator.Play("DAMAGE");
			SFX.SendMessage("Hit", null, SendMessageOptions.DontRequireReceiver);
			StartCoroutine(wait());
		}
	}

	public virtual void LightDamage2(float amount)
	{
		if (!animator.GetBool("Death"))
		{
			playerHit = 2;
			knockback();
			health -= LightHit2;
			animator.SetBool("Anim", true);
			animator.Play("DAMAGE");
			StartCoroutine(wait());
		}
	}

	public virtual void StrongDamage2(float amount)
	{
		if (!animator.GetBool("Death"))
		{
			playerHit = 2;
			knockback();
			health -= StrongHit2;
			animator.SetBool("Anim", true);
			animator.Play("DAMAGE");
			StartCoroutine(wait());
		}
	}

	public virtual void PistolDamage2(float amount)
	{
		if (!animator.GetBool("Death"))
		{
			playerHit = 2;
			knockback();
			health -= PistolHit2;
			animator.SetBool("Anim", true);
			animator.Play("DAMAGE");
			SFX.SendMessage("Hit", null, SendMessageOptions.DontRequireReceiver);
			StartCoroutine(wait());
		}
	}

	/// <summary>
	/// Clears the Anim flag damageTime seconds after a hit, which is 0.183 s by default.
	/// </summary>
	public virtual IEnumerator wait()
	{
		yield return new WaitForSeconds(damageTime);
		animator.SetBool("Anim", false);
	}

	/// <summary>
	/// Moves the enemy knockDistance along x, away from the last attacker. If both share the same x
	/// it does not move, and while playerHit is still 0 nothing happens.
	/// </summary>
	public virtual void knockback()
	{
		if (playerHit == 1)
		{
			if (transform.position.x > Hero.transform.position.x)
			{
				transform.position = new Vector3(transform.position.x + knockDistance, transform.position.y, transform.position.z);
			}
			if (transform.position.x < Hero.transform.position.x)
			{
				transform.position = new Vector3(transform.position.x - knockDistance, transform.position.y, transform.position.z);
			}
		}
		if (playerHit == 2)
		{
			if (transform.position.x > Hero2.transform.position.x)
			{
				transform.position = new Vector3(transform.position.x + knockDistance, transform.position.y, transform.position.z);
			}
			if (transform.position.x < Hero2.transform.position.x)
			{
				transform.position = new Vector3(transform.position.x - knockDistance, transform.position.y, transform.position.z);
			}
		}
	}

	public virtual IEnumerator Death()
	{
		// The two calls push the enemy twice knockDistance away.
		knockback();
		knockback();
		animator.SetBool("Death", true);
		animator.SetBool("Anim", true);
		gameObject.tag = "Dead";
		yield return new WaitForSeconds(0.2f);
		animator.Play("DEATH");
		// A normal enemy rewards only the last player to hit it, so one that was never hit gives
		// no experience. A boss rewards every active player.
		if ((playerHit == 1) && !(boss))
		{
			Hero.SendMessage("gainExp", expAmount, SendMessageOptions.DontRequireReceiver);
		}
		if ((playerHit == 2) && !(boss))
		{
			Hero2.SendMessage("gainExp", expAmount, SendMessageOptions.DontRequireReceiver);
		}
		if (boss)
		{
			if ((players == 2) || (firstPlayer == 1))
			{
				Hero.SendMessage("gainExp", expAmount, SendMessageOptions.DontRequireReceiver);
			}
			if ((players == 2) || (firstPlayer == 2))
			{
				Hero2.SendMessage("gainExp", expAmount, SendMessageOptions.DontRequireReceiver);
			}
		}
		BoxCollider[] myColliders = gameObject.GetComponents<BoxCollider>();
		for (int i = 0; i < myColliders.Length; i++)
		{
			myColliders[i].enabled = false;
		}
		// Bosses skip this block and are not destroyed here. Other enemies drop to sorting order 1
		// after 0.5 s and are removed 10 s later.
		if (!(boss))
		{
			SpriteRenderer sprite = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
			yield return new WaitForSeconds(0.5f);
			sprite.sortingOrder = 1;
			yield return new WaitForSeconds(10);
			Destroy(gameObject);
		}
	}
}
