/*
 * Shows damage feedback on an enemy as a colour flash and a number prefab spawned offset along z.
 * Update copies each active player's current light, strong and pistol hit values. Each HitDamage
 * method picks one of those values, numberDetector maps it to one of 39 prefabs, and indicator
 * spawns that prefab after a short delay. Hero references are found only in Start, while the
 * player preferences are reread every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
[System.Serializable]
public class HitDamage : MonoBehaviour
{
	public Color A;
	public Color B;
	public Color Clear;
	public float speed;
	public bool hit;
	public float flashTimer;
	public SpriteRenderer spriteRenderer;
	public GameObject hitDamage;
	public float distance;
	public float damage;
	/// <summary>
	/// Number prefabs for damage 1 to 39, matched by numberDetector in that order.
	/// </summary>
	public GameObject one;
	public GameObject two;
	public GameObject three;
	public GameObject four;
	public GameObject five;
	public GameObject six;
	public GameObject seven;
	public GameObject eight;
	public GameObject nine;
	public GameObject ten;
	public GameObject eleven;
	public GameObject twelve;
	public GameObject thirteen;
	public GameObject fourteen;
	public GameObject fifteen;
	public GameObject sixteen;
	public GameObject seventeen;
	public GameObject eighteen;
	public GameObject nineteen;
	public GameObject twenty;
	public GameObject twentyone;
	public GameObject twentytwo;
	public GameObject twentythree;
	public GameObject twentyfour;
	public GameObject twentyfive;
	public GameObject twentysix;
	public GameObject twentyseven;
	public GameObject twentyeight;
	public GameObject twentynine;
	public GameObject thrity;
	public GameObject thrityone;
	public GameObject thritytwo;
	public GameObject thritythree;
	public GameObject thrityfour;
	public GameObject thrityfive;
	public GameObject thritysix;
	public GameObject thrityseven;
	public GameObject thrityeight;
	public GameObject thritynine;
	GameObject Hero;
	GameObject Hero2;
	float players;
	float firstPlayer;
	public float LightHit;
	public float StrongHit;
	public float PistolHit;
	public float LightHit2;
	public float StrongHit2;
	public float PistolHit2;

	public HitDamage()
	{
		// By default the flash swings between magenta and blue and resets to white, and numbers
		// appear 1.5 units along z.
		A = Color.magenta;
		B = Color.blue;
		Clear = Color.white;
		speed = 1.0f;
		flashTimer = 0.2f;
		distance = 1.5f;
	}

	public virtual void Start()
	{
		spriteRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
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
		// Only the preferences are reread here; the hero references still come from Start.
		players = PlayerPrefs.GetFloat("players");
		firstPlayer = PlayerPrefs.GetFloat("firstPlayer");
		if ((players == 2) || (firstPlayer == 1))
		{
			// The hit values are copied fresh each frame, so a hit shows the damage value current
			// at that moment.
			Attack attack1 = (Attack)Hero.GetComponent(typeof(Attack));
			LightHit = attack1.LightHit;
			StrongHit = attack1.StrongHit;
			PistolHit = attack1.PistolHit;
		}
		if ((players == 2) || (firstPlayer == 2))
		{
			Attack2 attack2 = (Attack2)Hero2.GetComponent(typeof(Attack2));
			LightHit2 = attack2.LightHit;
			StrongHit2 = attack2.StrongHit;
			PistolHit2 = attack2.PistolHit;
		}
		// The colour is rewritten every frame only while hit is true; otherwise it stays at
		// whatever Flash last set.
		if (hit == true)
		{
			// PingPong runs from 0 to 1 and back over two units of Time.time*speed. At 1.5 it
			// returns 0.5, which gives a colour halfway between A and B.
			spriteRenderer.color = Color.Lerp(A, B, Mathf.PingPong(Time.time * speed, 1));
		}
	}

	/// <summary>
	/// Sets hit for flashTimer seconds, 0.2 by default, and then restores the Clear colour.
	/// </summary>
	public virtual IEnumerator Flash()
	{
		hit = true;
		yield return new WaitForSeconds(flashTimer);
		hit = false;
		spriteRenderer.color = Clear;
	}

	/// <summary>
	/// The suffixes 1, 2 and 3 select player 1's light, strong and pistol values, and a trailing 2
	/// selects player 2's.
	/// </summary>
	public virtual void HitDamage1()
	{
		damage = LightHit;
		numberDetector();
		StartCoroutine(indicator());
	}

	public virtual void HitDamage2()
	{
		damage = StrongHit;
		numberDetector();
		StartCoroutine(indicator());
	}

	public virtual void HitDamage3()
	{
		damage = PistolHit;
		numberDetector();
		StartCoroutine(indicator());
	}

	public virtual void HitDamage12()
	{
		damage = LightHit2;
		numberDetector();
		StartCoroutine(indicator());
	}

	public virtual void HitDamage22()
	{
		damage = StrongHit2;
		numberDetector();
		StartCoroutine(indicator());
	}

	public virtual void HitDamage32()
	{
		damage = PistolHit2;
		numberDetector();
		StartCoroutine(indicator());
	}

	/// <summary>
	/// Only whole values from 1 to 39 match. Any other damage, such as 0, 40 or 2.5, leaves
	/// hitDamage as the prefab chosen by the previous hit, or unset before the first.
	/// </summary>
	public virtual void numberDetector()
	{
		if (damage == 1)
		{
			hitDamage = one;
		}
		if (damage == 2)
		{
			hitDamage = two;
		}
		if (damage == 3)
		{
			hitDamage = three;
		}
		if (damage == 4)
		{
			hitDamage = four;
		}
		if (damage == 5)
		{
			hitDamage = five;
		}
		if (damage == 6)
		{
			hitDamage = six;
		}
		if (damage == 7)
		{
			hitDamage = seven;
		}
		if (damage == 8)
		{
			hitDamage = eight;
		}
		if (damage == 9)
		{
			hitDamage = nine;
		}
		if (damage == 10)
		{
			hitDamage = ten;
		}
		if (damage == 11)
		{
			hitDamage = eleven;
		}
		if (damage == 12)
		{
			hitDamage = twelve;
		}
		if (damage == 13)
		{
			hitDamage = thirteen;
		}
		if (damage == 14)
		{
			hitDamage = fourteen;
		}
		if (damage == 15)
		{
			hitDamage = fifteen;
		}
		if (damage == 16)
		{
			hitDamage = sixteen;
		}
		if (damage == 17)
		{
			hitDamage = seventeen;
		}
		if (damage == 18)
		{
			hitDamage = eighteen;
		}
		if (damage == 19)
		{
			hitDamage = nineteen;
		}
		if (damage == 20)
		{
			hitDamage = twenty;
		}
		if (damage == 21)
		{
			hitDamage = twentyone;
		}
		if (damage == 22)
		{
			hitDamage = twentytwo;
		}
		if (damage == 23)
		{
			hitDamage = twentythree;
		}
		if (damage == 24)
		{
			hitDamage = twentyfour;
		}
		if (damage == 25)
		{
			hitDamage = twentyfive;
		}
		if (damage == 26)
		{
			hitDamage = twentysix;
		}
		if (damage == 27)
		{
			hitDamage = twentyseven;
		}
		if (damage == 28)
		{
			hitDamage = twentyeight;
		}
		if (damage == 29)
		{
			hitDamage = twentynine;
		}
		if (damage == 30)
		{
			hitDamage = thrity;
		}
		if (damage == 31)
		{
			hitDamage = thrityone;
		}
		if (damage == 32)
		{
			hitDamage = thritytwo;
		}
		if (damage == 33)
		{
			hitDamage = thritythree;
		}
		if (damage == 34)
		{
			hitDamage = thrityfour;
		}
		if (damage == 35)
		{
			hitDamage = thrityfive;
		}
		if (damage == 36)
		{
			hitDamage = thritysix;
		}
		if (damage == 37)
		{
			hitDamage = thrityseven;
		}
		if (damage == 38)
		{
			hitDamage = thrityeight;
		}
		if (damage == 39)
		{
			hitDamage = thritynine;
		}
	}

	public virtual IEnumerator indicator()
	{
		// The spawn point is this object's position moved distance along z, and it uses this
		// object's rotation.
		Vector3 v3 = transform.position;
		v3.z = v3.z + distance;
		// The prefab is read before the delay, so a later hit cannot change which number spawns.
		GameObject number = hitDamage;
		// The number appears 0.1 s after the hit, and several hits within that time each spawn
		// their own number.
		yield return new WaitForSeconds(0.1f);
		Instantiate(number, v3, transform.rotation);
	}
}
