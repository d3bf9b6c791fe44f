/*
 * Drives an enemy bullet. It faces the way it moves, hurts a player or strikes a shield on
 * contact, and is removed on any collision or after bulletTimer seconds.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class EnmBullet : MonoBehaviour
{
	public int damage;
	public float bulletTimer;
	public Transform projectile;
	public Vector3 playerVel;
	public Vector3 right;
	public Vector3 left;
	Vector3 lastPos;

	public EnmBullet()
	{
		damage = 100;
		bulletTimer = 4;
	}

	public virtual void Start()
	{
		lastPos = projectile.position;
		StartCoroutine(Wait());
	}

	public virtual void Update()
	{
		Vector3 displacement = projectile.position - lastPos;
		lastPos = projectile.position;
		// Velocity is displacement over the frame time: 0.1 units in 0.02 s gives 5 units/s. A
		// zero x velocity leaves the scale as it was.
		playerVel = displacement / Time.deltaTime;
		if (playerVel.x > 0)
		{
			transform.localScale = right;
		}
		if (playerVel.x < 0)
		{
			transform.localScale = left;
		}
	}

	public virtual void OnCollisionEnter(Collision Hit4)
	{
		if ((Hit4.gameObject.tag == "Player") || (Hit4.gameObject.tag == "Player2"))
		{
			Hit4.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
		// A shield gets BlockNoise with the damage value instead of ApplyDamage.
		if ((Hit4.gameObject.tag != "Player") && (Hit4.gameObject.tag == "Shield"))
		{
			Hit4.collider.gameObject.SendMessage("BlockNoise", damage, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
		if (((Hit4.gameObject.tag != "Shield") && (Hit4.gameObject.tag != "Player")) && (Hit4.gameObject.tag != "Player2"))
		{
			Destroy(gameObject);
		}
	}

	public virtual IEnumerator Wait()
	{
		yield return new WaitForSeconds(bulletTimer);
		Destroy(gameObject);
	}
}
