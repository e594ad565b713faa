/*
 * Moves a projectile according to its BulletType in FixedUpdate. Most types get one impulse,
 * guarded by `called`; the sine and flame types set their position directly from a stored start
 * point; the beam types stretch to a raycast; and the guided types home in through
 * ChangeDirection. Triggers destroy the projectile at once or after a random delay, and OnDestroy
 * spawns impact, explosion or flame effects by type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public enum BulletType
    {
        bullet,
        rocket,
        guidedRocket,
        shotgunBullet,
        railgunBullet,
        beamBullet,
        enemyGuidedRocket,
        enemyBeamBullet,
        flacBulletPiece,
        flacBullet,
        sinBullet,
        flameBullet,
        engineerBossBullet,
        chemistryBossBullet
    }
    public BulletType bulletType;
    public float minDestroyRange;
    public float maxDestroyRange;
    public GameObject bulletVFX;
    public int maxHitPoints;
    public int minHitPoints;
    [HideInInspector]
    public int hitPoints;
    public float knockBackForce;
    public AudioSource shotSound;
    public float projectileSpeed;
    GameObject[] enemyTargets;
    GameObject[] playerTargets;
    Transform currentTarget;
    Rigidbody2D myRB;
    Enemy enemy;
    /// <summary>
    /// Marks that the launch impulse has been applied, so each type adds it only once.
    /// </summary>
    bool called;
    public int bulletNumber;
    [SerializeField] private Transform endPoint;
    private float currentTime;
    [SerializeField] private LayerMask mask;
    public float frequency = 10f;
    public float magnitude = 0.5f;
    GameObject newBulletVFX;
    /// <summary>
    /// Keeps a beam from spawning its tip effect again after that effect has been destroyed.
    /// </summary>
    bool newBulletVFXCreated;
    float t;
    public int HitPoints
    {
        get
        {
            return hitPoints;
        }
    }
    bool IsEnemyAround;
    bool IsPlayerAround;
    public GameObject[] hazards;
    public GameObject explosionVFX;
    public float maxLaserSize;
    void Start()
    {
        // Integer Range excludes the maximum: min 5 and max 10 give 5 to 9, and equal bounds
        // always give that value.
        hitPoints = Random.Range(minHitPoints, maxHitPoints);

        if (shotSound != null)
        {
            shotSound.Play();
        }
        myRB = gameObject.GetComponent<Rigidbody2D>();

        if (gameObject.GetComponentInChildren<TrailRenderer>() != null)
        {
            gameObject.GetComponentInChildren<TrailRenderer>().sortingLayerName = "PlayerAndEnemy";
            gameObject.GetComponentInChildren<TrailRenderer>().sortingOrder = 21;
        }
        // The start point and upward axis that the sine and flame types move from and wobble
        // across.
        pos = transform.position;
        axis = transform.up;
    }


    void FixedUpdate()
    {
        if (bulletType == BulletType.bullet || bulletType == BulletType.rocket || bulletType == BulletType.flacBullet)
        {
            if (!called)
            {
                // AddForce here uses the default force mode and acts for a single physics step, so
                // projectileSpeed sets the launch speed together with the body's mass.
                myRB.AddForce(transform.right.normalized * projectileSpeed);
            }
            called = true;
        }

        if (bulletType == BulletType.flacBulletPiece)
        {
            if (!called)
            {
                // onUnitSphere is 3D and only its x and y reach the 2D body, so each piece gets a
                // random direction and a random speed up to projectileSpeed.
                myRB.AddForce(Random.onUnitSphere.normalized * projectileSpeed);
            }
            called = true;
            transform.Rotate(0, 0, 1000 * Time.deltaTime);
        }
        if (bulletType == BulletType.sinBullet)
        {
            // The base point moves at projectileSpeed × 0.025 units per second, e.g. 10 for a
            // speed of 400. The sine then offsets it by up to 0.24 along the start axis.
            pos += transform.right * Time.deltaTime * projectileSpeed * 0.025f;
            transform.position = pos + axis * Mathf.Sin(Time.time * 1000) * 0.24f;
        }
        if (bulletType == BulletType.flameBullet)
        {
            pos += transform.right * Time.deltaTime * projectileSpeed * 0.025f;
            transform.position = pos + axis * Mathf.Sin(Time.time * 20) * 0.1f;
            temp = transform.localScale;
            // The flame grows by 6 units of scale per second on both axes as it travels.
            temp.y += Time.deltaTime * 6f;
            temp.x += Time.deltaTime * 6f;
            transform.localScale = temp;
        }
        if (bulletType == BulletType.railgunBullet)
        {
            if (!called)
            {
                myRB.AddForce(transform.right * projectileSpeed);
            }
            called = true;
        }

        if (bulletType == BulletType.engineerBossBullet)
        {
            if (!called)
            {
                myRB.AddForce(transform.right * projectileSpeed);
            }

            called = true;
        }
        if (bulletType == BulletType.beamBullet)
        {
            // The beam reaches maxLaserSize unless the ray hits something on mask first, in which
            // case it ends at the hit point.
            float distance = maxLaserSize;
            Vector2 direction = transform.right;
            RaycastHit2D ray = Physics2D.Raycast(transform.position, direction, maxLaserSize, mask);
            if (ray.collider != null)
            {
                distance = Vector2.Distance(ray.point, transform.position);
            }
            currentTime += Time.deltaTime;
            // The x scale is set to the reach, so the sprite stretches along its local right.
            transform.localScale = new Vector3(distance, transform.localScale.y, transform.localScale.z);
            if (newBulletVFX == null)
            {
                if (!newBulletVFXCreated)
                {

                    // The tip effect becomes a child of the beam's parent, so the beam must have a
                    // parent, and the effect is placed at local (distance, 0).
                    newBulletVFX = Instantiate(bulletVFX, transform.parent.position, transform.parent.rotation);
                    newBulletVFX.transform.parent = transform.parent;
                    newBulletVFXCreated = true;
                }
            }
            else
            {
                Destroy(newBulletVFX, Random.Range(minDestroyRange, maxDestroyRange));
            }
            if (newBulletVFX != null)
            {
                newBulletVFX.transform.localPosition = new Vector2(distance, 0);
            }
        }

        if (bulletType == BulletType.enemyBeamBullet)
        {
            t += 1.5f * Time.deltaTime;
            // Lerp clamps t to 1, so the reach grows from 0 to 5 in about 0.67 s and then stays at
            // 5; at t = 0.5 it is 2.5.
            float currentDistance = Mathf.Lerp(0f, 5f, t);
            float distance = currentDistance;
            Vector2 direction = transform.right;
            RaycastHit2D ray = Physics2D.Raycast(transform.position, direction, currentDistance, mask);
            if (ray.collider != null)
            {
                distance = Vector2.Distance(ray.point, transform.position);
            }
            // A new random thickness each step makes the beam flicker.
            transform.localScale = new Vector3(distance, Random.Range(0.3f, 1f), transform.localScale.z);
            if (newBulletVFX == null)
            {
                if (!newBulletVFXCreated)
                {

                    newBulletVFX = Instantiate(bulletVFX, transform.parent.position, transform.parent.rotation);
                    newBulletVFX.transform.parent = transform.parent;
                    newBulletVFXCreated = true;
                }
            }
            else
            {
                Destroy(newBulletVFX, Random.Range(minDestroyRange, maxDestroyRange));
            }
            if (newBulletVFX != null)
            {
                newBulletVFX.transform.localPosition = new Vector2(distance, 0);

            }
        }

        if (bulletType == BulletType.shotgunBullet)
        {
            if (!called)
            {
                // bulletNumber 1 to 5 sets the pellet's angle: right×5+up is about 11.3° up,
                // right×10+up about 5.7° up, 3 goes straight ahead, and 4 and 5 mirror 2 and 1
                // downward. Any other number gets no force.
                if (bulletNumber == 1)
                {
                    // Each pellet's speed varies by up to 100 either way from projectileSpeed.
                    myRB.AddForce(((transform.right * 5) + transform.up).normalized * Random.Range(projectileSpeed - 100, projectileSpeed + 100));
                }
                if (bulletNumber == 2)
                {
                    myRB.AddForce(((transform.right * 10) + transform.up).normalized * Random.Range(projectileSpeed - 100, projectileSpeed + 100));
                }
                if (bulletNumber == 3)
                {
                    myRB.AddForce((transform.right).normalized * Random.Range(projectileSpeed - 100, projectileSpeed + 100));
                }
                if (bulletNumber == 4)
                {
                    myRB.AddForce(((transform.right * 10) - transform.up).normalized * Random.Range(projectileSpeed - 100, projectileSpeed + 100));
                }
                if (bulletNumber == 5)
                {
                    myRB.AddForce(((transform.right * 5) - transform.up).normalized * Random.Range(projectileSpeed - 100, projectileSpeed + 100));
                }

                called = true;
            }
        }

        if (bulletType == BulletType.guidedRocket)
        {
            // Homing starts only while something on mask is within 7 units.
            IsEnemyAround = Physics2D.OverlapCircle(transform.position, 7f, mask);
            if (IsEnemyAround)
            {
                // Candidates are every object tagged "Enemy" in the scene, not only those inside
                // the circle.
                enemyTargets = GameObject.FindGameObjectsWithTag("Enemy");
                float distanceToClosestEnemy = Mathf.Infinity;
                Vector3 currentPosition = transform.position;
                foreach (GameObject currentTarget in enemyTargets)
                {
                    float distanceToTheCurrentTarget = (currentTarget.transform.position - currentPosition).sqrMagnitude;
                    if (distanceToTheCurrentTarget < distanceToClosestEnemy)
                    {
                        distanceToClosestEnemy = distanceToTheCurrentTarget;
                        this.currentTarget = currentTarget.transform;
                    }

                    if (!called)
                    {
                        myRB.AddForce(transform.right * projectileSpeed);
                    }
                    called = true;

                    // Started once for each tagged object on each physics step in range, so nudges
                    // add up: 3 enemies at 50 steps per second start 150 coroutines a second.
                    StartCoroutine("ChangeDirection");
                }
            }
            else
            {
                // With nothing nearby the rocket just flies straight on its launch impulse.
                if (!called)
                {
                    myRB.AddForce(transform.right * projectileSpeed);
                }
                called = true;
            }
        }

        if (bulletType == BulletType.enemyGuidedRocket)
        {
            IsPlayerAround = Physics2D.OverlapCircle(transform.position, 7f, mask);
            if (IsPlayerAround)
            {
                // Mirrors guidedRocket but targets objects tagged "PlayerTrigger".
                playerTargets = GameObject.FindGameObjectsWithTag("PlayerTrigger");
                float distanceToClosestTarget = Mathf.Infinity;
                Vector3 currentPosition = transform.position;
                foreach (GameObject currentTarget in playerTargets)
                {
                    float distanceToTheCurrentTarget = (currentTarget.transform.position - currentPosition).sqrMagnitude;
                    if (distanceToTheCurrentTarget < distanceToClosestTarget)
                    {
                        distanceToClosestTarget = distanceToTheCurrentTarget;
                        this.currentTarget = currentTarget.transform;
                    }

                    if (!called)
                    {
                        myRB.AddForce(transform.right * projectileSpeed);
                    }
                    called = true;

                    StartCoroutine("ChangeDirection");
                }
            }
            else
            {
                if (!called)
                {
                    myRB.AddForce(transform.right * projectileSpeed);
                }
                called = true;
            }
        }

        if (bulletType == BulletType.chemistryBossBullet)
        {
            // Homes like enemyGuidedRocket, on the player's "PlayerTrigger" objects.
            IsPlayerAround = Physics2D.OverlapCircle(transform.position, 7f, mask);
            if (IsPlayerAround)
            {
                playerTargets = GameObject.FindGameObjectsWithTag("PlayerTrigger");
                float distanceToClosestTarget = Mathf.Infinity;
                Vector3 currentPosition = transform.position;
                foreach (GameObject currentTarget in playerTargets)
                {
                    float distanceToTheCurrentTarget = (currentTarget.transform.position - currentPosition).sqrMagnitude;
                    if (distanceToTheCurrentTarget < distanceToClosestTarget)
                    {
                        distanceToClosestTarget = distanceToTheCurrentTarget;
                        this.currentTarget = currentTarget.transform;
                    }

                    if (!called)
                    {
                        myRB.AddForce(transform.right * projectileSpeed);
                    }
                    called = true;

                    StartCoroutine("ChangeDirection");
                }
            }
            else
            {
                if (!called)
                {
                    myRB.AddForce(transform.right * projectileSpeed);
                }
                called = true;
            }

        }
    }
    Vector3 axis;
    Vector3 pos;
    Vector3 temp;

    IEnumerator ChangeDirection()
    {
        // Each nudge aims at the target chosen by the time the 0.2 s wait ends.
        yield return new WaitForSeconds(0.2f);
        // A target destroyed during the wait gives no nudge.
        if (currentTarget == null)
        {
            yield break;
        }
        // A small force toward the target, 0.006 × projectileSpeed, e.g. 2.4 for a speed of 400,
        // bends the path rather than turning it sharply.
        myRB.AddForce((currentTarget.position - transform.position).normalized * projectileSpeed * 0.006f);
        // The angle comes from the current velocity; forces added here act only at the next
        // physics step, so the rotation lags one nudge behind.
        float angle = Mathf.Atan2(myRB.velocity.y, myRB.velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Walls" || other.tag == "Shield")
        {
            // Walls and shields remove a projectile at once, except a beamBullet, which this
            // method never removes.
            if (bulletType != BulletType.beamBullet)
            {
                Destroy(gameObject);
            }
        }

        else
        {
            // Any other trigger removes the projectile after a random delay, so it can pass
            // through and hit more than one target.
            Destroy(gameObject, Random.Range(minDestroyRange, maxDestroyRange));
        }
    }


    void OnDestroy()
    {
        // The beam and flame types skip the general impact effect.
        if (bulletType == BulletType.beamBullet || bulletType == BulletType.enemyBeamBullet || bulletType == BulletType.flameBullet)
        {
        }
        else
        {
            // Integer Range gives a whole-degree rotation from 0 to 359.
            Instantiate(bulletVFX, transform.position, Quaternion.Euler(0, 0, Random.Range(0, 360)));
            transform.Rotate(0, 0, 1000 * Time.deltaTime);
        }


        if (bulletType == BulletType.flacBullet)
        {
            Instantiate(explosionVFX, transform.position, transform.rotation);
            Quaternion spawnRotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
            // The loop starts at 1, so a hazards array of length 4 spawns 3 extra bulletVFX
            // copies, all at the same random angle; the entries of hazards are not spawned.
            for (int i = 1; i < hazards.Length; i++)
            {
                Instantiate(bulletVFX, transform.position, spawnRotation);
            }
        }
        if (bulletType == BulletType.flameBullet)
        {
            GameObject flameBullet = Instantiate(bulletVFX, transform.position, Quaternion.Euler(0, 0, 0));
            float MinSize = 0.5f;
            // Each flame remnant gets its own random width and height, from 0.5 to 1.
            flameBullet.transform.localScale = new Vector3(Random.Range(MinSize, 1f), Random.Range(MinSize, 1f), 1);
        }

    }
}
