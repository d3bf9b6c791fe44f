/*
 * Drives a stone golem boss that walks between target1 and target2, waits at target1, smashes on
 * reaching target2, and swings a melee attack whenever its BossScanner reports a player. Each
 * frame, Update copies each active player's shield state, moves the boss, starts the attack
 * coroutines and picks WALK or IDLE. The coroutines hold each other off through the animator's
 * "Anim" bool and the canAttack flag. Both attacks call raycast, which casts five parallel rays
 * and passes each hit to hitDetect through the shared Hit1 field. As the health of boss2 falls to
 * a half and then a third of its starting value, speed rises and smashTime shrinks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StoneGolem : MonoBehaviour
{
    public GameObject idleBoss;
    public GameObject player1;
    public GameObject player2;

    /// <summary>
    /// Holds the GolemHealth component: its health at Start becomes maxhealth, and Update reads it
    /// again every frame.
    /// </summary>
    public GameObject boss2;

    /// <summary>
    /// Seconds spent waiting at target1 and holding the smash at target2. Update lowers it as
    /// health falls.
    /// </summary>
    public float smashTime = 3.0F;
    /// <summary>
    /// Units per second passed to MoveTowards. At 0 the boss stays put until the health thresholds
    /// in Update raise it.
    /// </summary>
    public float speed = 0.0F;
    public float damage = 15;
    public float attackWait = 1;
    /// <summary>
    /// Delay in seconds between starting an attack and casting its hit rays.
    /// </summary>
    public float animWait;
    /// <summary>
    /// Update sets this true every frame. hitDetect combines it with each player's facing and
    /// shield state to pick a branch.
    /// </summary>
    public bool frontAttack = false;
    public Animator animator;
    public float range = 1.5F;

    /// <summary>
    /// Copied each frame from targetScript.player. A value above zero starts Attack.
    /// </summary>
    public float playerView;

    public Vector3 right;
    public Vector3 left;

    public Transform target1;
    public Transform target2;

    public Transform boss;

    public BossScanner targetScript;

    public bool moving = true;

    private bool facingRight = false; // For determining which way the player is currently facing.
    private bool shieldOn = false;

    private bool facingRight2 = false; // For determining which way the player is currently facing.
    private bool shieldOn2 = false;

    /// <summary>
    /// 1 sends the boss toward target1 and 2 toward target2. pos1wait sets 2, and a finished smash
    /// sets 1.
    /// </summary>
    private int nextTarget = 1;

    private float health;
    /// <summary>
    /// Health of boss2 at Start, used as the base for the half and third thresholds.
    /// </summary>
    private float maxhealth;

    private Vector3 lastPos;
    private Vector3 bossVel;

    /// <summary>
    /// Result of the latest cast in raycast. hitDetect reads it, so it must run before the next
    /// cast overwrites it.
    /// </summary>
    RaycastHit Hit1;
    Vector3 DirectionRay1;

    /// <summary>
    /// Set by hitDetect for 0.1 s after any ray hit, which blocks damage and knockback from the
    /// other rays of the same attack.
    /// </summary>
    private bool playerhit = false;

    /// <summary>
    /// Cleared when either attack coroutine starts and set again when it finishes, so no new smash
    /// or swing begins in between.
    /// </summary>
    private bool canAttack = true;

    /// <summary>
    /// Read from PlayerPrefs. A value of 2 puts both players in play; otherwise firstPlayer of 1 or
    /// 2 picks the single player that is looked up.
    /// </summary>
    private float players;
    private float firstPlayer;

    private GolemHealth targetScript4;

    private GameObject SFX;


    // Use this for initialization
    public virtual void Start()
    {
        SFX = GameObject.FindGameObjectWithTag("SFX");

        idleBoss.SetActive(false);

        animator = GetComponent(typeof(Animator)) as Animator;

        players = PlayerPrefs.GetFloat("players");
        firstPlayer = PlayerPrefs.GetFloat("firstPlayer");

        // Only players in play are looked up by tag. Update tests the same conditions before
        // touching either player.
        if (players == 2 || firstPlayer == 1)
            player1 = GameObject.FindGameObjectWithTag("Player");
        if (players == 2 || firstPlayer == 2)
            player2 = GameObject.FindGameObjectWithTag("Player2");

        targetScript4 = boss2.GetComponent(typeof(GolemHealth)) as GolemHealth;

        maxhealth = targetScript4.health;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // The shield state is copied into fields here because hitDetect later reads these fields,
        // not the components.
        if (players == 2 || firstPlayer == 1)
        {
            Shield targetScript1 = player1.GetComponent(typeof(Shield)) as Shield;
            facingRight = targetScript1.facingRight;
            shieldOn = targetScript1.shieldOn;
        }

        if (players == 2 || firstPlayer == 2)
        {
            Shield2 targetScript2 = player2.GetComponent(typeof(Shield2)) as Shield2;
            facingRight2 = targetScript2.facingRight;
            shieldOn2 = targetScript2.shieldOn;
        }

        playerView = targetScript.player;

        // Velocity of the boss transform, from its displacement since the last frame.
        Vector3 delta = boss.position - lastPos;
        lastPos = boss.position;
        bossVel = delta / Time.deltaTime;

        frontAttack = true;

        // Hit rays point along the object's local left, converted to world space.
        DirectionRay1 = transform.TransformDirection(Vector3.left);

        float step = speed * Time.deltaTime;

        // Movement pauses while an attack plays ("Anim") or after death. step caps the distance
        // per frame: at speed 4 and 60 fps the boss moves about 0.067 units each frame.
        if (nextTarget == 1 && animator.GetBool("Anim") == false && animator.GetBool("Death") == false)
            transform.position = Vector3.MoveTowards(transform.position, target1.position, step);

        if (nextTarget == 2 && animator.GetBool("Anim") == false && animator.GetBool("Death") == false)
            transform.position = Vector3.MoveTowards(transform.position, target2.position, step);

        // MoveTowards returns the target itself once it is within step, so this becomes true on
        // arrival. A pos1wait starts on each frame the boss stands here.
        if (transform.position == target1.position)
            StartCoroutine(pos1wait());

        // canAttack keeps the smash from restarting every frame while the boss stands at target2.
        if (transform.position == target2.position && canAttack == true)
            StartCoroutine(smashMove());

        health = targetScript4.health;

        // Both tests run in order, so the lower threshold overrides the first. With maxhealth 300,
        // health 120 gives speed 3.5 and smashTime 3, while health 90 passes both and ends at
        // speed 4 and smashTime 2.5.
        if (maxhealth / 2 >= health)
        {
            speed = 3.5F;
            smashTime = 3;
        }

        if (maxhealth / 3 >= health)
        {
            speed = 4F;
            smashTime = 2.5F;
        }

        if (playerView > 0 && animator.GetBool("Anim") == false && animator.GetBool("Death") == false && canAttack == true)
            StartCoroutine(Attack());


        // WALK uses the value of moving from the previous frame, since moving is recomputed below.
        if (moving == true && animator.GetBool("Death") == false && animator.GetBool("Anim") == false)
            animator.Play("WALK");

        // The boss counts as stopped while it stands on either target.
        if (transform.position == target1.position || transform.position == target2.position)
        {
            moving = false;
        }
        else
        {
            moving = true;
        }

        if (moving == false && animator.GetBool("Anim") == false && animator.GetBool("Death") == false)
            animator.Play("IDLE");
    }

    public IEnumerator pos1wait()
    {
        // WaitForSeconds takes smashTime as it is when the wait starts, so a later change does not
        // shorten a wait already running.
        yield return new WaitForSeconds(smashTime);

        nextTarget = 2;
    }

    public IEnumerator smashMove()
    {
        canAttack = false;

        // Setting Anim true stops Update from moving the boss and keeps Attack from starting while
        // the smash plays.
        if (animator.GetBool("Death") == false && animator.GetBool("Anim") == false)
        {
            animator.Play("ATTACK2");
            animator.SetBool("Anim", true);
            StartCoroutine(raycast());

            yield return new WaitForSeconds(0.5F);

            // The sound plays 0.5 s into the smash. The hit rays fire after animWait, which does
            // not depend on this delay.
            SFX.SendMessage("Smash", SendMessageOptions.DontRequireReceiver);

            yield return new WaitForSeconds(smashTime);

            // After the smash is held for smashTime, RESET gets 0.433 s before movement toward
            // target1 resumes. If the boss has died, none of this state is restored.
            if (animator.GetBool("Death") == false)
            {
                animator.Play("RESET");

                yield return new WaitForSeconds(0.433F);
                animator.SetBool("Anim", false);
                canAttack = true;
                nextTarget = 1;
            }

        }
    }

    public IEnumerator Attack()
    {

        canAttack = false;

        if (animator.GetBool("Death") == false && animator.GetBool("Anim") == false)
        {
            // Anim blocks movement and other attacks for 0.92 s, and canAttack stays false for
            // attackWait seconds more. With attackWait 1, the next swing can start about 1.92 s
            // after this one.
            animator.Play("ATTACK1");
            animator.SetBool("Anim", true);

            StartCoroutine(raycast());

            SFX.SendMessage("Swing", SendMessageOptions.DontRequireReceiver);

            yield return new WaitForSeconds(0.92F);
            animator.SetBool("Anim", false);

            yield return new WaitForSeconds(attackWait);

            canAttack = true;
        }
    }

    public IEnumerator raycast()
    {
        // transform.position is read after the animWait delay, so the rays start from wherever the
        // boss is then.
        yield return new WaitForSeconds(animWait);

        // Five ray origins are spread along z, from 0.6 above to 1.6 below the boss position, all
        // cast in the same direction for range units.
        Vector3 rayPositionUp = transform.position + new Vector3(0, 0, 0.6F);
        Vector3 rayPositionDown = transform.position - new Vector3(0, 0, 0.8F);
        Vector3 rayPositionDown2 = transform.position - new Vector3(0, 0, 1.2F);
        Vector3 rayPositionDown3 = transform.position - new Vector3(0, 0, 1.6F);
        Vector3 rayPosition = transform.position;

        Debug.DrawRay(rayPosition, DirectionRay1 * range, Color.blue);
        Debug.DrawRay(rayPositionUp, DirectionRay1 * range, Color.blue);
        Debug.DrawRay(rayPositionDown, DirectionRay1 * range, Color.blue);

        // The mask covers every layer except layer 8.
        int layerMask = 1 << 8;
        layerMask = ~layerMask;

        // StartCoroutine runs hitDetect at once up to its first yield, so it reads Hit1 before the
        // next cast overwrites it. Casts go top, the three lower ones, then the centre. The first
        // hit sets playerhit, so later rays in this call deal no damage or knockback.
        if (Physics.Raycast(rayPositionUp, DirectionRay1, out Hit1, range, layerMask))
            StartCoroutine(hitDetect());

        if (Physics.Raycast(rayPositionDown, DirectionRay1, out Hit1, range, layerMask))
            StartCoroutine(hitDetect());

        if (Physics.Raycast(rayPositionDown2, DirectionRay1, out Hit1, range, layerMask))
            StartCoroutine(hitDetect());

        if (Physics.Raycast(rayPositionDown3, DirectionRay1, out Hit1, range, layerMask))
            StartCoroutine(hitDetect());

        if (Physics.Raycast(rayPosition, DirectionRay1, out Hit1, range, layerMask))
            StartCoroutine(hitDetect());
    }

    public IEnumerator hitDetect()
    {
        // The four branches exclude each other. Because frontAttack is true, an unblocked Player
        // hit takes exactly one of them and gets ApplyDamage and farleft once.
        if (Hit1.collider.gameObject.tag == "Player")
        {
            if (shieldOn == false && frontAttack == true && !playerhit)
            {
                Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                Hit1.collider.gameObject.SendMessage("farleft", SendMessageOptions.DontRequireReceiver);
            }
            if (frontAttack == true && facingRight == false && shieldOn == true && !playerhit)
            {
                Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                Hit1.collider.gameObject.SendMessage("farleft", SendMessageOptions.DontRequireReceiver);
            }
            if (frontAttack == false && facingRight == true && shieldOn == true && !playerhit)
            {
                Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                Hit1.collider.gameObject.SendMessage("farleft", SendMessageOptions.DontRequireReceiver);
            }
            if (frontAttack == true && shieldOn == true && facingRight == true && !playerhit)
            {
                Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                Hit1.collider.gameObject.SendMessage("farleft", SendMessageOptions.DontRequireReceiver);
            }
        }

        // The same rules apply to the second player, using its own shield and facing fields.
        if (Hit1.collider.gameObject.tag == "Player2")
        {
            if (shieldOn2 == false && frontAttack == true && !playerhit)
            {
                Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                Hit1.collider.gameObject.SendMessage("farleft", SendMessageOptions.DontRequireReceiver);
            }
            if (frontAttack == true && facingRight2 == false && shieldOn2 == true && !playerhit)
            {
                Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                Hit1.collider.gameObject.SendMessage("farleft", SendMessageOptions.DontRequireReceiver);
            }
            if (frontAttack == false && facingRight2 == true && shieldOn2 == true && !playerhit)
            {
                Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                Hit1.collider.gameObject.SendMessage("farleft", SendMessageOptions.DontRequireReceiver);
            }
            if (frontAttack == true && shieldOn2 == true && facingRight2 == true && !playerhit)
            {
                Hit1.collider.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                Hit1.collider.gameObject.SendMessage("farleft", SendMessageOptions.DontRequireReceiver);
            }
        }

        // A shield hit plays Block even while playerhit is set. It then knocks back and breaks the
        // shield of the player named by the tag of the hit transform's parent.
        if (Hit1.collider.gameObject.tag == "Shield")
        {
            SFX.SendMessage("Block", SendMessageOptions.DontRequireReceiver);

            if (Hit1.transform.parent.gameObject.tag == "Player")
            {
                if (frontAttack == true && !playerhit)
                {
                    player1.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
                    player1.SendMessage("shieldBreak", SendMessageOptions.DontRequireReceiver);
                }
                if (frontAttack == false && !playerhit)
                {
                    player1.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
                    player1.SendMessage("shieldBreak", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (Hit1.transform.parent.gameObject.tag == "Player2")
            {
                if (frontAttack == true && !playerhit)
                {
                    player2.gameObject.SendMessage("knockleft", SendMessageOptions.DontRequireReceiver);
                    player2.SendMessage("shieldBreak", SendMessageOptions.DontRequireReceiver);
                }
                if (frontAttack == false && !playerhit)
                {
                    player2.gameObject.SendMessage("knockright", SendMessageOptions.DontRequireReceiver);
                    player2.SendMessage("shieldBreak", SendMessageOptions.DontRequireReceiver);
                }
            }

        }

        // Any hit, even on a non-player object, opens the 0.1 s window that blocks the other rays.
        playerhit = true;

        yield return new WaitForSeconds(0.1F);

        playerhit = false;
    }
}
