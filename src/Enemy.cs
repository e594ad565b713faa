/*
 * Drives one 2D enemy. Start fixes its depth, picks a score value by enemy type and caches
 * components and scene objects. Each Update checks for the player with an overlap circle and,
 * while the player is near, runs the movement branch for the current type: pushing the
 * Rigidbody2D, stepping along waypoints or steering a NavMeshAgent. Distances are measured to the
 * target chosen by the EnemyAttackController, so that component and its target must exist before
 * Update runs. Bullets reach EnemyHit through OnTriggerEnter2D, which lowers health until a blow
 * would end it and then calls Die. WaitAndTouch damages the target and sets playerTouched, which
 * several branches read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Selects the score rolled in Start and which movement branch Update runs. A followPathEnemy
    /// turns itself into a followingEnemy once its target is within 10 units.
    /// </summary>
    public enum EnemyType
    {
        shoottingEnemy,
        walkingEnemy,
        followingEnemy,
        randomEnemy,
        bossSecurity,
        followPathEnemy,
        bossSmall,
        bossCaptain,
        engineerBoss,
        raycastEnemy
    }
    public EnemyType enemyType;

    /// <summary>
    /// Chooses which clips play when the player is spotted and when the enemy dies.
    /// </summary>
    public enum CreatureType
    {
        human,
        robot
    }
    public CreatureType creatureType;

    /// <summary>
    /// Lowered by EnemyHit. Several branches compare it to criticalHealthPoints or to fixed
    /// thresholds to change behaviour.
    /// </summary>
    public int healthPoints;
    public int criticalHealthPoints;
    [HideInInspector]
    public bool isDead;
    Animator anim;
    public GameObject expriencePoint;
    public GameObject hitPoint;
    /// <summary>
    /// Recomputed every frame by an overlap circle of detectPlayerRadius on the whatIsPlayer
    /// layers. All movement and the spotted sound depend on it.
    /// </summary>
    [HideInInspector]
    public bool IsPlayerAround;
    /// <summary>
    /// Changed at run time. Start sets 60 for path followers, Update sets 20 while the player is
    /// near (510 for path followers), and each non-lethal hit adds 6.
    /// </summary>
    public float detectPlayerRadius;
    public LayerMask whatIsPlayer;
    public float maxEnemySpeed;
    public float minEnemySpeed;
    SpriteRenderer spriteRenderer;
    Transform startTransform;
    public float enemySpeed;
    /// <summary>
    /// The damage this enemy deals. Update rerolls it every frame from minHitPoints inclusive to
    /// maxHitPoints exclusive, so 5 and 8 give 5, 6 or 7.
    /// </summary>
    [HideInInspector]
    public int hitPoints;
    PlayerController player;
    public int maxHitPoints;
    public int minHitPoints;
    /// <summary>
    /// The preferred gap for the shooting and captain branches. Start rolls 4, 5 or 6, and low
    /// health raises it to 15, 20 or 5 depending on the type.
    /// </summary>
    public float minDistance;
    /// <summary>
    /// Set by WaitAndTouch after a hit on the player. Cleared when the target moves beyond a
    /// distance that depends on the type.
    /// </summary>
    bool playerTouched;
    LevelManager levelManager;
    Rigidbody2D myRB;
    /// <summary>
    /// The score granted on death. Start overwrites it for every type except followingEnemy, so
    /// only that type keeps the Inspector value.
    /// </summary>
    [SerializeField]
    int points;
    Bullet bullet;
    EnemyAttackController enemyAttackController;
    Companion companion;
    /// <summary>
    /// The earliest Time.time for the next throttled push. It is shared by all throttled pushes, so
    /// within one frame only the first push that is due fires.
    /// </summary>
    float nextTime;
    int hitRoll;
    public bool invincible;
    public GameObject shield;
    /// <summary>
    /// The wander direction for bossSecurity, renewed at most once a second.
    /// </summary>
    Vector3 movementPerSecond;
    /// <summary>
    /// For path followers, Start fills this with every WayPoint-tagged object, in the order
    /// FindGameObjectsWithTag returns them.
    /// </summary>
    public GameObject[] targetWayPoint;
    int currentWayPoint;
    public GameObject[] enemySpawners;
    /// <summary>
    /// Limits each boss to triggering its spawners once.
    /// </summary>
    bool spawned;
    public AudioClip die;
    public AudioClip robotDie;
    public AudioClip attack;
    public AudioClip enemySound;
    public AudioClip robotSound;
    public GameObject[] bossGuns;
    public GameObject bossShield;
    /// <summary>
    /// Keeps the captain's shield from being raised more than once.
    /// </summary>
    bool shieldActive;
    public GameObject bloodVFX;
    public AudioClip enemyAttackSound;
    bool enemySoundPlayed;
    public GameObject objectToActivate;


    /// <summary>
    /// Used only by raycastEnemy, which moves through the NavMeshAgent rather than through forces.
    /// </summary>
    NavMeshAgent agent;
    Transform target;


    // Start is called before the first frame update
    void Start()
    {
        // Pins z at -0.05 wherever the scene placed the enemy.
        gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, -0.05f);
        if (enemyType == EnemyType.followPathEnemy)
        {
            targetWayPoint = GameObject.FindGameObjectsWithTag("WayPoint");
            // The speed set here is overwritten a few lines later by the random roll, so only the
            // radius and the points remain.
            detectPlayerRadius = 60;
            enemySpeed = 4;
            points = Random.Range(4, 6);
        }
        if (enemyType == EnemyType.walkingEnemy)
        {
            // Integer Random.Range excludes its maximum, so (1, 3) gives 1 or 2.
            points = Random.Range(1, 3);
        }
        if (enemyType == EnemyType.shoottingEnemy)
        {
            // (3, 4) always gives 3.
            points = Random.Range(3, 4);
        }
        if (enemyType == EnemyType.randomEnemy)
        {
            points = Random.Range(2, 4);
        }
        if (enemyType == EnemyType.bossSecurity)
        {
            points = 200;
        }
        if (enemyType == EnemyType.bossSmall)
        {
            points = Random.Range(5, 10);
        }
        if (enemyType == EnemyType.engineerBoss)
        {
            points = 500;
        }
        if (enemyType == EnemyType.bossCaptain)
        {
            points = 15000;
        }
        if (enemyType == EnemyType.raycastEnemy)
        {
            points = Random.Range(5, 10);
        }
        // Uses the integer overload, giving 4, 5 or 6.
        minDistance = Random.Range(4, 7);
        spriteRenderer = GetComponent<SpriteRenderer>();
        // A random order from 4 to 19 layers overlapping enemies. Die later moves the sprite to
        // another layer.
        spriteRenderer.sortingOrder = Random.Range(4, 20);
        anim = GetComponent<Animator>();
        // The float overload includes both ends. For example, min 3.5 and max 7 give a speed
        // between 2 and 4.
        enemySpeed = Random.Range(minEnemySpeed / 1.75f, maxEnemySpeed / 1.75f);
        player = FindObjectOfType<PlayerController>();
        myRB = GetComponent<Rigidbody2D>();
        companion = FindObjectOfType<Companion>();
        levelManager = FindObjectOfType<LevelManager>();
        enemyAttackController = GetComponentInChildren<EnemyAttackController>();
        // Needs a PlayerController in the scene, because its transform is read at once.
        target = player.transform;
        agent = GetComponent<NavMeshAgent>();
    }
    private void Update()
    {
        if (invincible && shield != null)
        {
            shield.SetActive(true);
        }
        // Rerolled every frame, so a hit from WaitAndTouch uses the latest frame's roll.
        hitPoints = Random.Range(minHitPoints, maxHitPoints);
        IsPlayerAround = Physics2D.OverlapCircle(transform.position, detectPlayerRadius, whatIsPlayer);

        // The distance to whatever PlayerTrigger object the attack controller currently targets,
        // which may not be the player.
        var distance = Vector2.Distance(transform.position, enemyAttackController.targetPlayer.position);
        if (IsPlayerAround)
        {
            if (!isDead)
            {
                if (creatureType == CreatureType.human)
                {
                    // Plays at most once each time the player enters range, and only if the shared
                    // enemy source is idle. If the source is busy, the chance is skipped, not
                    // queued.
                    if (!enemySoundPlayed)
                    {
                        if (!SoundManager.instance.enemyEfxSource.isPlaying)
                        {
                            SoundManager.instance.RandomizeEnemySfx(enemyAttackSound);
                        }
                        enemySoundPlayed = true;
                    }
                }
                if (creatureType == CreatureType.robot)
                {
                    if (!enemySoundPlayed)
                    {
                        if (!SoundManager.instance.enemyEfxSource.isPlaying)
                        {
                            SoundManager.instance.RandomizeEnemySfx(robotSound);
                        }
                        enemySoundPlayed = true;
                    }
                }
            }
            // Resets the radius to 20 every frame the player is near, undoing the 6 added per hit.
            // For path followers, the 510 set further down is what the next frame's overlap check
            // uses before this line lowers it again.
            detectPlayerRadius = 20;
            // raycastEnemy only steers its agent toward the player within 20 units. No forces are
            // applied to it.
            if (enemyType == EnemyType.raycastEnemy && distance <= detectPlayerRadius)
            {
                agent.SetDestination(target.position);
            }
            if (enemyType == EnemyType.shoottingEnemy)
            {
                // A random offset of up to 80 units, so pushes aim at a jittered point near the
                // target. Its z part is dropped when the Vector3 goes to the Rigidbody2D.
                Vector3 movement = Random.insideUnitSphere * 80;

                // Pushes in 0.4 s steps: toward the point when farther than minDistance, and away
                // when closer than minDistance + 2. Between those bounds (for example 5 to 7) both
                // apply, but nextTime lets only the first push through.
                if (distance > minDistance)
                {
                    if (Time.time >= nextTime)
                    {
                        // The vector is not normalized, so the force grows with distance.
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * enemySpeed);
                        nextTime = Time.time + 0.4f;
                    }
                }

                if (distance < minDistance + 2)
                {
                    if (Time.time >= nextTime)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * -1 * enemySpeed);
                        nextTime = Time.time + 0.4f;
                    }
                }
                // A low-health shooter keeps farther away.
                if (healthPoints < criticalHealthPoints)
                {
                    minDistance = 15;
                }

            }
            if (enemyType == EnemyType.walkingEnemy)
            {
                // Walkers charge until WaitAndTouch marks a touch, then push away until the target
                // is more than 6 units off.
                if (distance <= detectPlayerRadius && playerTouched == false)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);

                }
                if (playerTouched == true)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * -1 * enemySpeed);
                }
                if (distance > 6)
                {
                    playerTouched = false;

                }
                // Compares health to a fixed 16 instead of criticalHealthPoints.
                if (healthPoints < 16 && !playerTouched)
                {
                    minDistance = 15;
                }
            }
            if (enemyType == EnemyType.followingEnemy)
            {
                // Unlike walkers, followers keep pushing toward the target after a touch.
                // playerTouched clears only beyond detectPlayerRadius.
                if (distance <= detectPlayerRadius && playerTouched == false)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);

                }
                if (playerTouched == true)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (distance > detectPlayerRadius)
                {
                    playerTouched = false;

                }
                if (healthPoints < criticalHealthPoints && !playerTouched)
                {
                    minDistance = 15;
                }
            }
            if (enemyType == EnemyType.randomEnemy)
            {
                // Random movers push toward a jittered point every 0.35 s until touched. After a
                // touch they push every frame, with a fresh jitter, until the target leaves the
                // radius.
                if (distance <= detectPlayerRadius && playerTouched == false)
                {
                    if (Time.time >= nextTime)
                    {
                        Vector3 movement = Random.insideUnitSphere * 80;
                        myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * enemySpeed);
                        nextTime = Time.time + 0.35f;
                    }

                }
                if (playerTouched == true)
                {
                    Vector3 movement = Random.insideUnitSphere * 80;
                    myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * enemySpeed);
                    nextTime = Time.time + 0.35f;
                }
                if (distance > detectPlayerRadius)
                {
                    playerTouched = false;

                }
            }
            if (enemyType == EnemyType.bossSecurity)
            {
                if (distance <= detectPlayerRadius)
                {
                    // Uses normalized directions, so each push has size enemySpeed whatever the
                    // distance.
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position).normalized * enemySpeed);

                }
                // Inside minDistance, adds a drift whose direction changes once a second. Inside
                // minDistance - 2, it also pushes straight away from the target.
                if (distance < minDistance)
                {
                    if (Time.time >= nextTime)
                    {
                        movementPerSecond = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                        nextTime = Time.time + 1;
                    }
                    myRB.AddForce(movementPerSecond.normalized * enemySpeed);
                }
                if(distance < minDistance - 2)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position).normalized * -1 * enemySpeed);
                }
                // Below 600 health, every assigned spawner is triggered once. Each array element
                // needs an EnemySpawner component, and an empty array loops zero times.
                if(healthPoints < 600 && enemySpawners != null && !spawned)
                {
                    foreach(var enemySpawner in enemySpawners)
                    {
                        enemySpawner.GetComponent<EnemySpawner>().Spawn();
                    }
                    spawned = true;
                }
            }
            if (enemyType == EnemyType.followPathEnemy)
            {
                // Keeps the path follower detecting the player from far away, so it keeps walking
                // its loop.
                detectPlayerRadius = 510;
                // Only x and y are compared, as the enemy keeps the depth Start gave it, so
                // MoveTowards must land on the waypoint before the index moves on.
                if ((Vector2)transform.position != (Vector2)targetWayPoint[currentWayPoint].transform.position)
                {
                    // Moves at most enemySpeed * deltaTime units per frame through the physics
                    // body.
                    Vector3 pos = Vector3.MoveTowards(transform.position, targetWayPoint[currentWayPoint].transform.position, enemySpeed * Time.deltaTime);
                    GetComponent<Rigidbody2D>().MovePosition(pos);
                }
                else
                {
                    // Wraps to the first waypoint after the last; with 3 waypoints the index runs
                    // 0, 1, 2, 0. Needs at least one WayPoint-tagged object.
                    currentWayPoint = (currentWayPoint + 1) % targetWayPoint.Length;
                }

                if (distance < 10)
                {
                    // From the next frame on, the followingEnemy branch drives this enemy. Its
                    // points stay as rolled for the path type.
                    enemyType = EnemyType.followingEnemy;
                }
            }
            if (enemyType == EnemyType.bossSmall)
            {
                // Acts like a follower. At critical health it also widens minDistance to 20 and
                // triggers its spawners once.
                if (distance <= detectPlayerRadius && playerTouched == false)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);

                }
                if (playerTouched == true)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (distance > detectPlayerRadius)
                {
                    playerTouched = false;

                }
                if (healthPoints < criticalHealthPoints && !playerTouched)
                {
                    minDistance = 20;
                    if (enemySpawners != null && !spawned)
                    {
                        foreach (var enemySpawner in enemySpawners)
                        {
                            enemySpawner.GetComponent<EnemySpawner>().Spawn();
                        }
                        spawned = true;
                    }
                }
            }
            if(enemyType == EnemyType.bossCaptain)
            {
                // The captain's phases are checked in order and do not exclude each other. At
                // health 700, the <=2000, <1500 and <800 blocks all run in one frame, so the last
                // matching block sets the speed and the active gun. Above 2000 health, the captain
                // applies no movement here.
                if(healthPoints <= 2000)
                {
                    enemySpeed = 2;
                    Vector3 movement = Random.insideUnitSphere * 80;
                    // distance is replaced by a constant, so the checks compare 13 with
                    // minDistance. With minDistance 4 to 6, 13 > minDistance holds and the push
                    // goes toward the target.
                    distance = 13;
                    if (distance > minDistance)
                    {
                        if (Time.time >= nextTime)
                        {
                            myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * enemySpeed);
                            nextTime = Time.time + 0.4f;
                        }
                    }

                    if (distance < minDistance + 2)
                    {
                        if (Time.time >= nextTime)
                        {
                            myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * -1 * enemySpeed);
                            nextTime = Time.time + 0.4f;
                        }
                    }
                    // Needs at least four entries in bossGuns.
                    bossGuns[0].gameObject.SetActive(true);
                    bossGuns[1].gameObject.SetActive(false);
                    bossGuns[2].gameObject.SetActive(false);
                    bossGuns[3].gameObject.SetActive(false);
                }
                if (healthPoints < 1500)
                {
                    // A constant 5 is always within the radius of 20, so this phase pushes toward
                    // the target every frame with no throttle.
                    distance = 5;
                    enemySpeed = 2.5f;
                    if (distance <= detectPlayerRadius)
                    {
                        myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);

                    }
                    bossGuns[0].SetActive(false);
                    bossGuns[1].SetActive(true);
                    bossGuns[2].SetActive(false);
                    bossGuns[3].SetActive(false);
                }
                if(healthPoints < 800)
                {
                    enemySpeed = 2.7f;
                    distance = 12;
                    Vector3 movement = Random.insideUnitSphere * 80;
                    if (distance > minDistance)
                    {
                        if (Time.time >= nextTime)
                        {
                            myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * enemySpeed);
                            nextTime = Time.time + 0.4f;
                        }
                    }

                    if (distance < minDistance + 2)
                    {
                        if (Time.time >= nextTime)
                        {
                            myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * -1 * enemySpeed);
                            nextTime = Time.time + 0.4f;
                        }
                    }
                    bossGuns[0].SetActive(false);
                    bossGuns[1].SetActive(false);
                    bossGuns[2].SetActive(true);
                    bossGuns[3].SetActive(false);
                }
                if(healthPoints < 200)
                {
                    distance = 20;
                    // The shield object converts to bool through Unity's object check, so this
                    // runs once when a shield is assigned. Afterwards, bullet hits handled in
                    // OnTriggerEnter2D deal no damage while invincible is set.
                    if(bossShield != false && shieldActive != true)
                    {
                        bossShield.SetActive(true);
                        invincible = true;
                        shieldActive = true;
                    }
                    Vector3 movement = Random.insideUnitSphere * 80;
                    if (distance > minDistance)
                    {
                        if (Time.time >= nextTime)
                        {
                            myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * enemySpeed);
                            nextTime = Time.time + 0.35f;
                        }
                    }

                    if (distance < minDistance + 2)
                    {
                        if (Time.time >= nextTime)
                        {
                            myRB.AddForce((enemyAttackController.targetPlayer.position - movement - transform.position) * -1 * enemySpeed);
                            nextTime = Time.time + 0.35f;
                        }
                    }
                    if (enemySpawners != null && !spawned)
                    {
                        foreach (var enemySpawner in enemySpawners)
                        {
                            enemySpawner.GetComponent<EnemySpawner>().Spawn();
                        }
                        spawned = true;
                    }
                    bossGuns[0].SetActive(false);
                    bossGuns[1].SetActive(false);
                    bossGuns[2].SetActive(false);
                    bossGuns[3].SetActive(true);
                }
            }
            if (enemyType == EnemyType.engineerBoss)
            {
                // Acts like a follower. At critical health it sets minDistance to 5 and triggers
                // its spawners once.
                if (distance <= detectPlayerRadius && playerTouched == false)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);

                }
                if (playerTouched == true)
                {
                    myRB.AddForce((enemyAttackController.targetPlayer.position - transform.position) * enemySpeed);
                }
                if (distance > detectPlayerRadius)
                {
                    playerTouched = false;

                }
                if (healthPoints < criticalHealthPoints && !playerTouched)
                {
                    minDistance = 5;
                    if (enemySpawners != null && !spawned)
                    {
                        foreach (var enemySpawner in enemySpawners)
                        {
                            enemySpawner.GetComponent<EnemySpawner>().Spawn();
                        }
                        spawned = true;
                    }
                }
            }

        }
        else
        {
            // The sound plays once each time the player comes into range.
            enemySoundPlayed = false;
        }

        // Faces the target by flipping the x scale. A dead enemy keeps its last facing.
        if (!isDead)
        {
            if (enemyAttackController.targetPlayer.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        if (player.isDead)
        {
            anim.SetBool("isAttacking", false);
        }
        // Feeds the body's velocity magnitude to the animator every frame.
        anim.SetFloat("Speed", myRB.velocity.magnitude);
    }
    /// <summary>
    /// The || stops at a living player, so the companion is read only when the player is dead. The
    /// coroutine hits whatever the attack controller currently targets.
    /// </summary>
    void Attack()
    {
        if (player.isDead == false || companion.isDead == false)
        {
            StartCoroutine(WaitAndTouch());
        }
    }

    /// <summary>
    /// Deals the current hitPoints to the controller's target. A PlayerController target loses
    /// health unless invincibility is on; then an active child Shield takes the hit. Each hit tries
    /// the first enemy sound source and falls back to the second if it is busy. Only player targets
    /// wait and then set playerTouched. Companion targets get the sound and hit effects, with no
    /// damage call here.
    /// </summary>
    public IEnumerator WaitAndTouch()
    {
        if (enemyAttackController.targetPlayer.GetComponent<PlayerController>())
        {
            if(!GlobalControl.control.playerInvincibleOn)
            {
                if (!SoundManager.instance.enemyEfxSource.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx(attack);
                }
                else if (!SoundManager.instance.enemyEfxSource2.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx2(attack);
                }
                player.hitPlayer(hitPoints);
                GameObject hit = Instantiate(hitPoint, enemyAttackController.targetPlayer.position, enemyAttackController.targetPlayer.rotation);
                Instantiate(bloodVFX, enemyAttackController.targetPlayer.position, enemyAttackController.targetPlayer.rotation);
                hit.GetComponentInChildren<TextMesh>().text = "-" + hitPoints.ToString();
            }
            else
            {
                // With invincibility on and no active shield, the hit deals nothing, but
                // playerTouched is still set after the wait.
                if (enemyAttackController.targetPlayer.GetComponentInChildren<Shield>().isActiveAndEnabled)
                {
                    if (!SoundManager.instance.enemyEfxSource.isPlaying)
                    {
                        SoundManager.instance.RandomizeEnemySfx(attack);
                    }
                    else if (!SoundManager.instance.enemyEfxSource2.isPlaying)
                    {
                        SoundManager.instance.RandomizeEnemySfx2(attack);
                    }
                    enemyAttackController.targetPlayer.GetComponentInChildren<Shield>().ShieldHit(hitPoints);
                    GameObject hit = Instantiate(enemyAttackController.targetPlayer.GetComponentInChildren<Shield>().hitPoint, transform.position, transform.rotation);
                    hit.GetComponentInChildren<TextMesh>().text = "-" + hitPoints.ToString();
                }
            }
            // Because the touch flag comes only after 0.5 to 1 s, charging enemies keep pushing in
            // during that time.
            yield return new WaitForSeconds(Random.Range(0.5f, 1f));
            playerTouched = true;

        }
        else if (enemyAttackController.targetPlayer.GetComponent<Companion>())
        {
            if (!SoundManager.instance.enemyEfxSource.isPlaying)
            {
                SoundManager.instance.RandomizeEnemySfx(attack);
            }
            else if (!SoundManager.instance.enemyEfxSource2.isPlaying)
            {
                SoundManager.instance.RandomizeEnemySfx2(attack);
            }
            GameObject hit = Instantiate(hitPoint, enemyAttackController.targetPlayer.position, enemyAttackController.targetPlayer.rotation);
            Instantiate(bloodVFX, enemyAttackController.targetPlayer.position, enemyAttackController.targetPlayer.rotation);
            hit.GetComponentInChildren<TextMesh>().text = "-" + hitPoints.ToString();
        }
    }
    /// <summary>
    /// Standard, sine, shotgun and flak-piece bullets deal damage unless the enemy is invincible,
    /// and are destroyed. Railgun and flame bullets deal damage on one roll in three. Beams deal
    /// damage and survive. Rockets are only destroyed here.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet")
        {
            Bullet bullet = other.gameObject.GetComponent<Bullet>();
            if (bullet.bulletType == Bullet.BulletType.bullet || bullet.bulletType == Bullet.BulletType.sinBullet || bullet.bulletType == Bullet.BulletType.shotgunBullet)
            {
                if(!invincible)
                {
                    EnemyHit(bullet.HitPoints);
                    GameObject hit = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.railgunBullet || bullet.bulletType == Bullet.BulletType.flameBullet)
            {
                // The integer range is 1 to 3, so hitRoll == 2 passes one time in three. The
                // bullet is destroyed either way.
                hitRoll = Random.Range(1, 4);
                if (hitRoll == 2 && !invincible)
                {
                    EnemyHit(bullet.HitPoints);
                    GameObject hit = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.beamBullet)
            {
                if(!invincible)
                {
                    EnemyHit(bullet.HitPoints);
                    GameObject hit = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                    // Beams stay alive, and turning off their collider stops any further trigger
                    // hits from that beam.
                    bullet.GetComponent<Collider2D>().enabled = false;
                }
            }
            else if (bullet.bulletType == Bullet.BulletType.rocket || bullet.bulletType == Bullet.BulletType.guidedRocket)
            {
                Destroy(other.gameObject);
            }
            else if(bullet.bulletType == Bullet.BulletType.flacBulletPiece)
            {
                if(!invincible)
                {
                    EnemyHit(bullet.HitPoints);
                    GameObject hit = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    hit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);
            }
            
            // Destroy takes effect at the end of the frame, so a destroyed bullet's transform and
            // component are still readable here.
            var dir = transform.position - other.transform.position;
            dir.z = 0;
            // Pushes straight away from the bullet in the XY plane with a size of 10 times its
            // knockBackForce. z is zeroed before normalizing, so depth does not shrink the push.
            myRB.AddForce(dir.normalized * 10 * other.GetComponent<Bullet>().knockBackForce);
        }

        if (other.tag == "PlayerTrigger")
        {
            anim.SetBool("isAttacking", true);
        }
    }

    /// <summary>
    /// Reasserts the attack flag on each physics step the trigger overlaps.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "PlayerTrigger")
        {
            anim.SetBool("isAttacking", true);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {

        if (other.tag == "PlayerTrigger")
        {
            anim.SetBool("isAttacking", false);
        }
    }

    /// <summary>
    /// A blow that would leave health at 0 or below never subtracts. It plays the death trigger and
    /// sound, then calls Die; health 10 and a hit of 10 go straight to Die with health still 10. A
    /// surviving hit adds 6 to detectPlayerRadius, so the enemy notices the player from farther
    /// away.
    /// </summary>
    public void EnemyHit(int hitPoints)
    {
        if (healthPoints - hitPoints > 0)
        {
            healthPoints -= hitPoints;
            detectPlayerRadius += 6;
        }
        else
        {
            anim.SetTrigger("didDie");
            if(creatureType == CreatureType.human)
            {
                if (!SoundManager.instance.efxSource.isPlaying)
                {
                    SoundManager.instance.RandomizeSfx(die);
                }
                
            }
            else
            {
                if (!SoundManager.instance.efxSource.isPlaying)
                {
                    SoundManager.instance.RandomizeSfx(robotDie);
                }
            }
            if(enemyType == EnemyType.bossCaptain && objectToActivate != null)
            {
                objectToActivate.GetComponent<IteractController>().enabled = true;
            }
            Die();
        }
    }
    /// <summary>
    /// The count passed to AddDeadBody on each death.
    /// </summary>
    int deadBody = 1;
    /// <summary>
    /// Turns the enemy into a still corpse. Colliders go off, so no more hits or triggers arrive.
    /// The tag is cleared, the sprite moves to WorldObjects at order 0 or 1, the position is
    /// frozen, and isDead stops facing and spotted-sound updates.
    /// </summary>
    public void Die()
    {
        invincible = false;
        foreach (Collider2D item in GetComponents<Collider2D>())
        {
            item.enabled = false;
        }
        gameObject.tag = "Untagged";
        spriteRenderer.sortingLayerName = "WorldObjects";
        spriteRenderer.sortingOrder = Random.Range(0, 2);
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        isDead = true;
        // Points are awarded only half the time; the points field holds the amount.
        var pointsRoll = Random.Range(1, 3);
        if (pointsRoll == 2)
        {
            this.levelManager.AddPoints(this.points);
            GameObject point = Instantiate(expriencePoint, transform.position, transform.rotation);
            point.GetComponentInChildren<TextMesh>().text = "+" + this.points.ToString() + " P";
        }
        levelManager.AddDeadBody(deadBody);
        // With speed zero and the position frozen, later pushes no longer move the body.
        enemySpeed = 0;
        
        // Hides every direct child, and their descendants with them.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }


}
