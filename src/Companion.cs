/*
 * Drives one companion character. It places and configures the companion on Start, steers it with
 * physics forces relative to the player and its current enemy, reacts to enemy bullets, and turns
 * it into an interactable dead body when its health runs out. Health is kept in
 * GlobalControl.control.compHealthPoints, indexed by IteractController.whichComp, and is written
 * back after every non-fatal hit. CompanionAttackController, found among the children, supplies
 * IsEnemyAround and targetEnemy and rewrites minDistance each frame, so the spacing used here
 * depends on it. Steering only runs once readyToGo is true.
 */
using UnityEngine;

public class Companion : MonoBehaviour
{
    public enum CompanionName { Arbine, Rich, Spencer, Chris};
    public CompanionName companionName;
    public int healthPoints;
    [HideInInspector]
    public bool isDead;
    private Animator anim;
    public GameObject hitPoint;
    [HideInInspector]
    public bool IsPlayerAround;
    public float detectPlayerRadius;
    public LayerMask whatIsPlayer;
    private Transform playerTarget;
    private Transform companionTarget;
    public float maxSpeed;
    public float minSpeed;
    private Transform startTransform;
    public bool notFirstMeeting = true;
    private float speed;
    [HideInInspector]
    public int hitPoints;
    private PlayerController player;
    private Companion companion;
    public int maxHitPoints;
    public int minHitPoints;
    public float minDistance;
    private Rigidbody2D myRB;
    [SerializeField]
    private int points;
    private Bullet bullet;
    private CompanionAttackController companionAttackController;
    public bool readyToGo;
    private LevelManager levelManager;
    /// <summary>
    /// Index into GlobalControl.control.compHealthPoints and the id passed to
    /// LevelManager.DeleteCompanion; it is copied from IteractController.whichComp in Start.
    /// </summary>
    private int whichCompanion;
    [SerializeField]
    private GameObject companionBody;
    private int hitRoll;
    private PlayerText playerText;
    public AudioClip companionDie;
    private Vector3 offset;
    private IteractController iteractController;
    public GameObject bloodVFX;
    public AudioClip companionHitSound;

    // Use this for initialization
    void Start()
    {
        // Pins the companion to z = -0.05 while keeping x and y.
        gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, -0.05f);
        iteractController = GetComponent<IteractController>();

        // Integer Random.Range excludes its upper bound, so living companions get sorting orders 4
        // to 19. Die later drops this to 0 to 2, so the corpse draws beneath them.
        companionBody.GetComponent<SpriteRenderer>().sortingOrder = Random.Range(4, 20);

        anim = GetComponent<Animator>();

        speed = Random.Range(minSpeed, maxSpeed);

        player = FindObjectOfType<PlayerController>();
        companion = GetComponent<Companion>();
        // companion is this same component, so companionTarget is this object's own transform.
        companionTarget = companion.transform;
       
        playerTarget = player.transform;
        offset = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f), 0);

        // When notFirstMeeting is true, the companion starts at the player plus a random offset of
        // up to 1.5 units on each axis. When it is false, the companion stays where it was placed.
        if (this.notFirstMeeting == true)
        {
            gameObject.transform.position = playerTarget.position + offset;
        } else
        {
            gameObject.transform.position = gameObject.transform.position;
        }
        

        myRB = GetComponent<Rigidbody2D>();
        companionAttackController = GetComponentInChildren<CompanionAttackController>();
        levelManager = FindObjectOfType<LevelManager>();
        whichCompanion = iteractController.whichComp;
        playerText = player.GetComponentInChildren<PlayerText>();

       // Each companion's stored health is reset on every Start: to a lower value once the scene
       // ID reaches that companion's threshold, otherwise to 2000. For example, whichComp 2 starts
       // at 350 in scene 15 and at 2000 in scene 14, overwriting any value saved from earlier
       // hits.
       if (iteractController.whichComp == 0)
        {
            if (levelManager.sceneID >= 7)
            {
                GlobalControl.control.compHealthPoints[0] = 400;
            } else
            {
                GlobalControl.control.compHealthPoints[0] = 2000;
            }
        }

        if (iteractController.whichComp == 1)
        {
            if (levelManager.sceneID >= 11)
            {
                GlobalControl.control.compHealthPoints[1] = 400;
            }
            else
            {
                GlobalControl.control.compHealthPoints[1] = 2000;
            }
        }


        if (iteractController.whichComp == 2)
        {
            if (levelManager.sceneID >= 15)
            {
                GlobalControl.control.compHealthPoints[2] = 350;
            }
            else
            {
                GlobalControl.control.compHealthPoints[2] = 2000;
            }
        }


        if (iteractController.whichComp == 3)
        {
            if (levelManager.sceneID >= 16)
            {
                GlobalControl.control.compHealthPoints[3] = 350;
            }
            else
            {
                GlobalControl.control.compHealthPoints[3] = 2000;
            }
        }


        // Read after the reset above, so healthPoints matches the value just stored.
        healthPoints = GlobalControl.control.compHealthPoints[whichCompanion];


        if (companionName == CompanionName.Arbine)
        {
            // The verbatim @"\n" matches a literal backslash followed by n in the localized text,
            // which is replaced by a real line break.
            iteractController.objectName = Localization.Locale.CurrentLanguageStrings["arbine"].Replace(@"\n", "" + "\n");
        }

        if (companionName == CompanionName.Rich)
        {
            iteractController.objectName = Localization.Locale.CurrentLanguageStrings["rich"].Replace(@"\n", "" + "\n");
        }

        if (companionName == CompanionName.Spencer)
        {
            iteractController.objectName = Localization.Locale.CurrentLanguageStrings["spencer"].Replace(@"\n", "" + "\n");
        }

        if (companionName == CompanionName.Chris)
        {
            iteractController.objectName = Localization.Locale.CurrentLanguageStrings["chris"].Replace(@"\n", "" + "\n");
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Until readyToGo, the body is frozen completely; afterwards only rotation stays locked,
        // until Die freezes its position.
        if (readyToGo == false)
        {
            gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        } else if (!isDead)
        {
            gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        if (player.isDead)
        {
            anim.SetBool("isAttacking", false);
        }

        hitPoints = Random.Range(minHitPoints, maxHitPoints);

        // OverlapCircle returns a collider or null, and its implicit bool conversion makes this
        // true when any collider on whatIsPlayer lies within detectPlayerRadius.
        IsPlayerAround = Physics2D.OverlapCircle(transform.position, detectPlayerRadius, whatIsPlayer);

        if (readyToGo == true)
        {
            if (IsPlayerAround)
            {
                // Measured once to the player and reused below, including inside the enemy branch.
                float distance = Vector2.Distance(transform.position, playerTarget.position);
                // Pulls toward the player beyond minDistance and pushes away inside minDistance +
                // 1. In the band between them both forces apply with equal size and cancel. With
                // minDistance 2.5 (no enemy), this leaves the companion between 2.5 and 3.5 units
                // from the player. Force grows with the offset.
                if (distance > minDistance)
                {
                    myRB.AddForce((playerTarget.position - transform.position) * speed);
                }

                if (distance < minDistance + 1)
                {
                    myRB.AddForce((playerTarget.position - transform.position) * -1 * speed);
                }


                if (distance > minDistance)
                {
                    myRB.AddForce((companionTarget.position - transform.position) * speed);
                }

                if (distance < minDistance + 1)
                {
                    myRB.AddForce((companionTarget.position - transform.position) * -1 * speed);
                }

                if (companionAttackController.IsEnemyAround)
                {
                    // With an enemy present, CompanionAttackController sets minDistance to 6. The
                    // companion is then pulled toward an enemy farther than 4 units and pushed
                    // from one closer than 5, so these two forces alone balance between 4 and 5
                    // units.
                    float companionDistance = Vector2.Distance(transform.position, companionAttackController.targetEnemy.position);

                    if (companionDistance > minDistance - 2)
                    {
                        myRB.AddForce((companionAttackController.targetEnemy.position - transform.position) * speed);
                    }


                    if (companionDistance < minDistance - 1)
                    {
                        myRB.AddForce((companionAttackController.targetEnemy.position - transform.position) * -1 * speed);
                         
                    }

                    if (distance > minDistance + 3)
                    {
                        myRB.AddForce((companionTarget.position - transform.position) * speed);
                    }


                    if (distance < minDistance + 4)
                    {
                        myRB.AddForce((companionTarget.position - transform.position) * -1 * speed);
                    }

                    // Below 250 health, an extra push away from the enemy is added every frame.
                    if (healthPoints < 250)
                    {
                        minDistance = 5f;
                        myRB.AddForce((companionAttackController.targetEnemy.position - transform.position) * -1 * speed);
                    }
                }

                // Flips the body's x scale to face the player, or the enemy when one is near. A
                // dead companion keeps its last facing.
                if (!isDead && !companionAttackController.IsEnemyAround)
                {
                    if (playerTarget.position.x > transform.position.x)
                    {
                        companionBody.transform.localScale = new Vector3(1, 1, 1);

                    }

                    else
                    {
                        companionBody.transform.localScale = new Vector3(-1, 1, 1);
                    }
                } else if (!isDead && companionAttackController.IsEnemyAround)
                {
                    if (companionAttackController.targetEnemy.position.x > transform.position.x)
                    {
                        companionBody.transform.localScale = new Vector3(1, 1, 1);

                    }

                    else
                    {
                        companionBody.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }


            }
        }

        // Runs even before readyToGo, so the animator gets the current speed every frame.
        anim.SetFloat("Speed", myRB.velocity.magnitude);
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects tagged EnemyBullet are handled, and every such hit also gets the knockback
        // at the end, whatever its type.
        if (other.tag == "EnemyBullet")
        {
            Bullet bullet = other.gameObject.GetComponent<Bullet>();

            if (bullet.bulletType == Bullet.BulletType.bullet)
            {
                hitCompanion(bullet.HitPoints);
                GameObject mHitPoint = Instantiate(hitPoint, transform.position, transform.rotation);
                Instantiate(bloodVFX, transform.position, transform.rotation);
                mHitPoint.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints;
                Destroy(other.gameObject);
            }

            if (bullet.bulletType == Bullet.BulletType.shotgunBullet)
            {
                hitCompanion(bullet.HitPoints);
                GameObject mHitPoint = Instantiate(hitPoint, transform.position, transform.rotation);
                Instantiate(bloodVFX, transform.position, transform.rotation);
                mHitPoint.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints;
                Destroy(other.gameObject);
            }

            // Random.Range(1, 4) yields 1 to 3, so only a roll of 2 deals damage, one time in
            // three. The bullet is destroyed either way.
            if (bullet.bulletType == Bullet.BulletType.railgunBullet || bullet.bulletType == Bullet.BulletType.flameBullet)
            {
                hitRoll = Random.Range(1, 4);

                if (hitRoll == 2)
                {
                    hitCompanion(bullet.HitPoints);
                    GameObject mHitPoint = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    mHitPoint.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints;
                }


                Destroy(other.gameObject);
            }


            // The beam is not destroyed; disabling its collider stops it from hitting again.
            if (bullet.bulletType == Bullet.BulletType.enemyBeamBullet)
            {
                hitCompanion(bullet.HitPoints);
                GameObject mHitPoint = Instantiate(hitPoint, transform.position, transform.rotation);
                Instantiate(bloodVFX, transform.position, transform.rotation);
                mHitPoint.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints;
                other.GetComponent<Collider2D>().enabled = false;

            }


            if (bullet.bulletType == Bullet.BulletType.chemistryBossBullet)
            {
                // While playerInvincibleOn is set, these boss bullets do no damage to the
                // companion either, but they are still destroyed.
                if (!GlobalControl.control.playerInvincibleOn)
                {
                    hitCompanion(bullet.HitPoints);
                    GameObject mHitPoint = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    mHitPoint.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints;
                }
                Destroy(other.gameObject);

            }

            if (bullet.bulletType == Bullet.BulletType.engineerBossBullet)
            {
                if (!GlobalControl.control.playerInvincibleOn)
                {
                    // Rolls 1 to 9, so damage lands one time in nine.
                    hitRoll = Random.Range(1, 10);

                    if (hitRoll == 2)
                    {
                        hitCompanion(bullet.HitPoints);
                        GameObject mHitPoint = Instantiate(hitPoint, transform.position, transform.rotation);
                        Instantiate(bloodVFX, transform.position, transform.rotation);
                        mHitPoint.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints;
                    }
                }
                Destroy(other.gameObject);

            }


            if (bullet.bulletType == Bullet.BulletType.enemyGuidedRocket)
            {
                hitCompanion(bullet.HitPoints);
                GameObject mHitPoint = Instantiate(hitPoint, transform.position, transform.rotation);
                Instantiate(bloodVFX, transform.position, transform.rotation);
                mHitPoint.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints;
                Destroy(other.gameObject);
            }


            Vector3 difference = transform.position - other.transform.position;
            difference.z = 0;
            // Pushes the companion away from the bullet with ten times the bullet's
            // knockBackForce. The bullet's components can still be read here because Destroy takes
            // effect only at the end of the frame.
            myRB.AddForce(difference.normalized * 10f * other.GetComponent<Bullet>().knockBackForce);
        }
    }

    /// <summary>
    /// Damage that leaves health above zero is subtracted and saved to GlobalControl. Damage that
    /// reaches zero or below kills the companion instead and leaves the stored value unchanged. For
    /// example, 300 health hit for 120 drops to 180, while 100 health hit for 100 dies.
    /// </summary>
    public void hitCompanion(int hitPoints)
    {
        // The hit sound is skipped while the companion sound source is still playing, so rapid
        // hits don't restart it.
        if (!SoundManager.instance.companionEfxSource.isPlaying)
        {
            SoundManager.instance.RandomizeCompanionSfx(companionHitSound);
        }

        if (healthPoints - hitPoints > 0)
        {
            healthPoints = healthPoints - hitPoints;
            GlobalControl.control.compHealthPoints[whichCompanion] = healthPoints;
        }
        else
        {
            anim.SetTrigger("didDie");
            // The death clip plays only if this object has its own AudioSource.
            if (GetComponent<AudioSource>() != null)
            {
                AudioSource audioSource = GetComponent<AudioSource>();
                audioSource.clip = companionDie;
                audioSource.Play();
            }
            Die();
            playerText.DeadCompanion();
        }
    }

   

    /// <summary>
    /// Turns the companion into a static corpse. Colliders are turned off so no more bullet
    /// triggers arrive, the tag is cleared, the position is frozen and speed is zeroed.
    /// </summary>
    public void Die()
    {
      foreach(Collider2D collider in GetComponents<Collider2D>())
        {
            collider.enabled = false;
        }

      gameObject.tag = "Untagged";

        companionBody.GetComponent<SpriteRenderer>().sortingOrder = Random.Range(0, 3);

       
        // Update resets constraints only while the companion is alive, so this freeze holds unless
        // readyToGo is false, which switches the body back to FreezeAll.
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        isDead = true;
        speed = 0;

        // Every child is deactivated, then the body alone is switched back on with its collider
        // off, so only its sprite remains.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }

        companionBody.SetActive(true);
        companionBody.GetComponent<Collider2D>().enabled = false;

        // Tells LevelManager which companion index died.
        levelManager.DeleteCompanion(whichCompanion);

        iteractController.objectName.ToString();

        // Re-enables the interaction component and switches its interaction type to
        // companionDeadBody.
        iteractController.enabled = true;
        iteractController.iteractObject = IteractController.IteractObject.companionDeadBody;
    }
}
