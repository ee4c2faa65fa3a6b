/*
 * Handles the player's input, movement and combat each frame. A right click, or a left click after
 * Q, sends the NavMeshAgent to the point under the mouse. Clicking a living enemy makes it the
 * target for auto-attacks, which hit at most once per attackSpeed while in range. After Q, the
 * nearest living enemy in range is also picked as target automatically. Keys A, Z and E cast
 * spells gated by their own cooldown timers, and each spell disables its button through
 * UIBehaviour. Level reads HP, dead and deathCount to kill and respawn the player.
 */
using UnityEngine;
using UnityEngine.AI;

public class Player : MonoBehaviour
{
    Vector3 aimedPosition = Vector3.zero;
    Plane plane;
    NavMeshAgent playerNav;
    public int HP = 5;
    public int deathCount = 0;
    public float autoAttackRange = 7.0f;
    public float attackSpeed = 0.5f;
    private float previousAttack;
    private float baseAttackSpeed;

    public float baseSpeed = 8f;
    public AI target;
    public LineRenderer shotLine;
    public ParticleSystem deathFX;
    private bool autoAttacking = false;
    private bool qClicking = false;
    public bool dead = false;

    [Header("A spell")]
    private float aCDTimer;
    public float aCooldown = 20;
    public GameObject aSpellProjectile;
    public float projectileSpeed = 10;

    [Header("Z spell")]
    private float zCDTimer;
    public float zCooldown = 6;
    public float zAoeRange = 6;
    public int zDamage = 1;
    public ParticleSystem particleZSpell;

    [Header("E spell")]
    private float eCDTimer;
    public float eCooldown = 10;
    public float eSpeedTarget = 14;
    public float eAttackSpeedTarget = 0.2f;
    public float eDecrementSpeed = 2;

    // Start is called before the first frame update
    void Start()
    {
        playerNav = GetComponent<NavMeshAgent>();
        // The plane has an up normal through the starting position, so ASpell aims at the ground
        // height the player started on.
        plane = new Plane(Vector3.up, transform.position);
        playerNav.speed = baseSpeed;
        baseAttackSpeed = attackSpeed;
        // Starting each timer at minus its cooldown makes every spell ready at once: with
        // aCooldown 20, aCDTimer is -20, and at Time.time 0.1 the difference 20.1 exceeds 20.
        aCDTimer = -aCooldown;
        zCDTimer = -zCooldown;
        eCDTimer = -eCooldown;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // qClicking stays true until the next right click clears it.
            qClicking = true;
            Debug.Log("Q");
        }
        if (Input.GetKeyDown(KeyCode.Mouse0) && qClicking == true)
        {
            playerNav.SetDestination(GetDestination());
        }
        if(Input.GetKeyDown(KeyCode.A) && Time.time - aCDTimer > aCooldown)
        {
            ASpell();
            aCDTimer = Time.time;
        }
        if(Input.GetKeyDown(KeyCode.Z) && Time.time - zCDTimer > zCooldown)
        {
            ZSpell();
            zCDTimer = Time.time;
        }
        if(Input.GetKeyDown(KeyCode.E) && Time.time - eCDTimer > eCooldown)
        {
            ESpell();
            eCDTimer = Time.time;
        }
        // Runs every frame, so the E boost wears off whether or not a key is pressed.
        ESpellSpeedDecrement();

        if (Input.GetKeyDown(KeyCode.Mouse1))
        {
            qClicking = false;            
            playerNav.SetDestination(GetDestination());

        }
        if(autoAttacking == true)
        {
            if (target != null && Vector3.Distance(transform.position, target.transform.position) < autoAttackRange)
            {
                // The agent stops while shooting; GetDestination resumes it when a click lands on
                // ground or on a different enemy.
                if (playerNav.isStopped == false)
                {
                    playerNav.isStopped = true;
                }
                AutoAttack(target);
            }
        }

        // Runs after the auto-attack step, so a target picked here is first attacked on the next
        // frame.
        if (GetNearestEnnemy() != null && qClicking == true && Vector3.Distance(GetNearestEnnemy().transform.position, transform.position) < autoAttackRange)
        {
            target = GetNearestEnnemy();
            autoAttacking = true;
        }        
    }
    private Vector3 GetDestination()
    {
        RaycastHit hit;
        // A hit is used only if its point lies less than 100 units below the camera. Otherwise
        // aimedPosition keeps its last value, and that is returned as the destination.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.point.y > Camera.main.transform.position.y - 100)
        {
                 
            // Clicking a dead enemy leaves target and the stop state unchanged but still moves the
            // destination to the hit point.
            if(hit.collider.tag == "Ennemy")
            {
                if (!hit.collider.GetComponent<AI>().dead)
                {
                    // Switching to another enemy resumes the agent; clicking the current target
                    // again leaves its stop state as it is.
                    if (target != null && hit.collider.gameObject != target.gameObject)
                    {
                        playerNav.isStopped = false;
                    }
                    target = hit.collider.GetComponent<AI>();
                    autoAttacking = true;
                }
            }
            else
            {
                target = null;
                autoAttacking = false;
                playerNav.isStopped = false;
            }
            aimedPosition = hit.point;
            Debug.DrawLine(Camera.main.transform.position, hit.point, Color.red);
        }
        return aimedPosition;
    }
    private AI GetNearestEnnemy()
    {
        AI target = null;
        if(Level.instance.ennemies.Count > 0)
        {
            // Only living enemies count; null when none lives.
            foreach (AI ennemy in Level.instance.ennemies)
            {
                // Only a strictly smaller distance replaces the pick, so on a tie the earlier
                // enemy in the list wins.
                if (!ennemy.dead && (target == null || Vector3.Distance(ennemy.transform.position, transform.position) < Vector3.Distance(target.transform.position, transform.position)))
                {
                    target = ennemy;
                }
            }
        }
        return target;
    }

    public void ASpell()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float rayDistance;
        if (plane.Raycast(ray, out rayDistance))
        {
            Vector3 direction = ray.GetPoint(rayDistance) - gameObject.transform.position;
            direction = direction.normalized;
            GameObject projectile = Instantiate(aSpellProjectile, transform.localPosition, Quaternion.identity);
            projectile.GetComponent<Rigidbody>().AddForce(direction * projectileSpeed);
        }
        // The button is disabled even when the ray misses the plane, and Update starts the
        // cooldown either way.
        UIBehaviour.instance.SetInteractableButton('A', false);
    }

    public void ZSpell()
    {
        RaycastHit hit;
        // A cast is skipped while particleZSpell's object is still active, yet the cooldown and
        // button still reset.
        if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && particleZSpell.gameObject.activeSelf == false)
        {
            particleZSpell.transform.position = hit.point;
            foreach(AI ennemy in Level.instance.ennemies)
            {
                // Distance is measured in 3D from each enemy to the hit point. The dead flag is
                // not checked, so every listed enemy in range is stunned and loses zDamage.
                if(Vector3.Distance(ennemy.transform.position, hit.point) < zAoeRange)
                {
                    ennemy.stunned = true;
                    ennemy.HP -= zDamage;
                }
            }
            particleZSpell.gameObject.SetActive(true);
        }
        UIBehaviour.instance.SetInteractableButton('Z', false);
    }

    public void ESpell()
    {
        // Speed is lowered by eDecrementSpeed per second each frame; from 14 down to 8 at 2 per
        // second takes about 3 seconds.
        playerNav.speed = eSpeedTarget;
        attackSpeed = eAttackSpeedTarget;
        GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
        UIBehaviour.instance.SetInteractableButton('E', false);
    }

    public void ESpellSpeedDecrement()
    {
        if(playerNav.speed > baseSpeed)
        {
            playerNav.speed -= Time.deltaTime * eDecrementSpeed;
        }
        else if(playerNav.speed < baseSpeed)
        {
            playerNav.speed = baseSpeed;
            attackSpeed = baseAttackSpeed;
            GetComponent<Renderer>().material.color = new Color(0.5f, 1, 0.5f, 1);
        }
    }

    public void AutoAttack(AI target)
    {
        if (Vector3.Distance(target.transform.position, transform.position) < autoAttackRange)
        {
            // attackSpeed 0.5 allows at most two shots per second; the E value 0.2 allows five.
            if (Time.time - previousAttack > attackSpeed)
            {
                Vector3[] shotPos = new Vector3[2];
                shotPos[0] = transform.position;
                shotPos[1] = target.transform.position + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.2f, 0.2f), Random.Range(-0.4f, 0.4f));
                shotLine.SetPositions(shotPos);
                // The shared shotLine gets the two points and a copy is spawned, so each shot
                // leaves its own line object.
                Instantiate(shotLine);
                target.HP--;
                if (target.HP <= 0)
                {
                    // A kill makes E ready at once: the button is enabled, and eCDTimer is moved a
                    // full cooldown into the past.
                    UIBehaviour.instance.SetInteractableButton('E', true);
                    eCDTimer = -eCooldown;
                    // Clears the player's target field, not only the parameter.
                    this.target = null;
                }
                else
                {
                    transform.LookAt(target.transform.position);
                }
                previousAttack = Time.time;
            }

        }
    }

    public void Damaged(int dmg)
    {
        // HP has no lower bound; Level treats any value at or below zero as death.
        HP -= dmg;
        Debug.Log("PlayerHP" + HP);
    }
}
