/*
 * Drives one enemy each frame. While it is neither stunned nor dead, it chases the player inside
 * agroRange and damages the player inside attackRange, at most once per attackSpeed seconds. Being
 * stunned, which Player's Z spell sets, halts the NavMeshAgent until stunDuration seconds have
 * built up. Once HP reaches zero, it hides and disables itself, clears the player's target and
 * plays deathFX. Level.RespawnEnnemies undoes this by resetting HP, dead and enabled.
 */
using UnityEngine;
using UnityEngine.AI;

public class AI : MonoBehaviour
{
    private NavMeshAgent aiAgent;
    public Player player;
    public float agroRange = 15f;
    public float attackRange = 1.2f;
    public float attackSpeed = 1f;
    public int damageInput = 1;

    private float timeSinceStunned;
    public float stunDuration = 3f;
    public int baseHP = 5;
    public int HP = 5;
    private float previousAttack;

    public bool stunned = false;
    public bool dead;
    public Vector3 startPos;
    public ParticleSystem attackFX;
    public ParticleSystem deathFX;

    // Start is called before the first frame update
    void Start()
    {
        HP = baseHP;
        // startPos is captured once here, so a respawn puts the enemy back where the scene placed
        // it.
        startPos = transform.position;
        aiAgent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (stunned == false && dead == false)
        {
            if (Vector3.Distance(player.transform.position, transform.position) < agroRange)
            {
                aiAgent.SetDestination(player.transform.position);
            }
            if (Vector3.Distance(player.transform.position, transform.position) < attackRange)
            {
                Attack(player.transform.position);
            }
        }
        if (stunned)
        {
            aiAgent.isStopped = true;

            // The stun counter resets on expiry, so the next stun lasts the full stunDuration
            // again.
            if (timeSinceStunned < stunDuration)
            {
                timeSinceStunned += Time.deltaTime;
            }
            else
            {
                stunned = false;
                timeSinceStunned = 0;
                aiAgent.isStopped = false;
            }
        }

        if (!dead && HP <= 0)
        {
            dead = true;
            player.target = null;
            GetComponent<Renderer>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<NavMeshAgent>().enabled = false;
            deathFX.Play();
            
            this.enabled = false;
            
        }

    }
    private void Attack(Vector3 playerPos)
    {
        // With attackSpeed 1 and a hit at 4.0 s, the next hit comes on the first frame after 5.0
        // s.
        if (Time.time - previousAttack > attackSpeed)
        {
            previousAttack = Time.time;
            player.Damaged(damageInput);
            attackFX.Play();
        }
    }
}
