/*
 * Moves the player each physics step from the on-screen joystick or a gamepad, and turns enemy
 * bullet hits into damage, slowdowns and knockback. Start caches the scene's LevelManager,
 * CameraControl and LeftJoystick and copies the base speed from GlobalControl, so the other
 * methods rely on it having run. Health lives in GlobalControl.control, not here. OnTriggerEnter2D
 * picks the damage rule by bullet type, and hitPlayer subtracts the damage and refreshes the
 * health text. Die turns off collision, spawns the death effect once and deactivates the object.
 * Slowing bullets lower moveSpeed, and the SlowingDownPlayer coroutine restores it.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [HideInInspector]
    public float moveSpeed;
    Rigidbody2D myRigidBody;
    public GameObject dustHolder, dustVFX, playerText;

    [SerializeField]
    private GameObject playerBody;
    Animator myAnim;
    [HideInInspector]
    public bool isDead;
    public GameObject hitPoint, PlayerDeathVFX;

    private bool deathEffectPending = true;

    [HideInInspector]
    public bool canShoot;

    private float shakeAmount = 0.4f;


    /// <summary>
    /// Found once in Start by FindObjectOfType; hitPlayer and Die use its health bar and health
    /// text.
    /// </summary>
    private LevelManager levelManager;
    private CameraControl cameraControl;

    public GameObject firstAidPoint;
    public GameObject gunBrokeText;
    /// <summary>
    /// Holds the last random roll from a railgun, flame or engineer-boss hit; only a roll of 2
    /// deals damage.
    /// </summary>
    private int hitRoll;

    public GameObject shield;

    public AudioClip pickUpSound;
    public AudioClip healSound;
    public AudioClip companionCall;

    public bool finalMonolog;

    public AudioClip speechSound;

    public AudioClip playerHitSound;

    private Vector3 leftJoystickInput;

    /// <summary>
    /// Public, but Start overwrites it with a LeftJoystick found in the scene.
    /// </summary>
    public LeftJoystick leftJoystick;

    public GameObject bloodVFX;

    void Awake()
    {

    }

    void Start()
    {

        finalMonolog = false;

        leftJoystick = FindObjectOfType<LeftJoystick>();

        moveSpeed = GlobalControl.control.moveSpeed;

        levelManager = FindObjectOfType<LevelManager>();

        myRigidBody = GetComponent<Rigidbody2D>();
        myAnim = GetComponent<Animator>();

        canShoot = true;

        cameraControl = FindObjectOfType<CameraControl>();

    }

    /// <summary>
    /// Seconds since the last gamepad scan; FixedUpdate rescans once this passes 2 and then resets
    /// it to zero.
    /// </summary>
    float tempTime;

    /// <summary>
    /// True while the last scan found a named joystick; it decides whether gamepad axes may replace
    /// the on-screen stick.
    /// </summary>
    bool gamePadConnected;
    void FixedUpdate()
    {

        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts physics time.
        tempTime += Time.deltaTime;
        if (tempTime > 2)
        {
            tempTime = 0;
            string[] joystickNames = Input.GetJoystickNames();

            if (joystickNames.Length != 0)
            {
                // The first named entry sets the flag and ends the scan; with no named entry it
                // ends false. An empty list leaves the previous value in place.
                for (int i = 0; i < joystickNames.Length; i++)
                {
                    if (!string.IsNullOrEmpty(joystickNames[i]))
                    {
                        gamePadConnected = true;
                        break;
                    }
                    else
                    {
                        gamePadConnected = false;
                    }
                }
            }
        }

        // The shield is only switched on here, each step while invincibility is set; the null
        // check skips players that have no shield object.
        if (GlobalControl.control.playerInvincibleOn && shield != null)
        {

            shield.SetActive(true);

        }

        leftJoystickInput = leftJoystick.GetInputDirection();

        float horizontal;
        float vertical;

       
        // The on-screen stick is used when no gamepad was found or while it is being touched, so
        // touch input takes over even with a pad connected.
        if(!gamePadConnected || leftJoystick.touched == true)
        {

            horizontal = leftJoystickInput.x;
            vertical = leftJoystickInput.y;

        }else
        {
            // Raw axes skip Unity's smoothing and give -1, 0 or 1 on keys; a diagonal (1, 1)
            // yields a speed of about 1.41 times moveSpeed in the velocity below.
            horizontal = Input.GetAxisRaw("Horizontal");
            vertical = Input.GetAxisRaw("Vertical");

        }

        // Facing flips only on nonzero horizontal input, so the body keeps its last direction when
        // moving straight up or down or standing still.
        if (horizontal > 0)
        {
            playerBody.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (horizontal < 0)
        {

            playerBody.transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        // Velocity is replaced, not added to, each step; the animator's Speed gets its magnitude,
        // for example 3 for input (0.6, 0) at moveSpeed 5.
        myRigidBody.velocity = new Vector3(horizontal * moveSpeed, vertical * moveSpeed);

        myAnim.SetFloat("Speed", myRigidBody.velocity.magnitude);


    }

    /// <summary>
    /// Spawns one dust effect at dustHolder's position and rotation; nothing in this class calls
    /// it.
    /// </summary>
    public void Dust()
    {

        Instantiate(dustVFX, dustHolder.transform.position, dustHolder.transform.rotation);

    }
    /// <summary>
    /// Shakes the camera and plays the health bar hit animation. The hit sound plays only when
    /// playerEfxSource2 is not already playing. Damage is then taken from GlobalControl, and the
    /// result may reach zero or below and is still shown: 3 health and a 5-point hit leave -2,
    /// displayed as "-2/10" with a maximum of 10, and Die is called.
    /// </summary>
    public void hitPlayer(int hitPoints)
    {

        cameraControl.ScreenShake(shakeAmount);

        levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHitAnim");

        if (SoundManager.instance.playerEfxSource2.isPlaying == false)
        {

            SoundManager.instance.RandomizePlayerSfx(playerHitSound);

        }

        // Any result above zero only updates the text; the else-if matches every other value, zero
        // included.
        if (GlobalControl.control.healthPoints - hitPoints > 0)
        {

            GlobalControl.control.healthPoints -= hitPoints;

            levelManager.healthText.text = GlobalControl.control.healthPoints + "/" + GlobalControl.control.maxHealthPoints;


        }else if(GlobalControl.control.healthPoints - hitPoints <= 0)
        {
            GlobalControl.control.healthPoints -= hitPoints;

            levelManager.healthText.text = GlobalControl.control.healthPoints + "/" + GlobalControl.control.maxHealthPoints;

            Die();

        }
    }


    /// <summary>
    /// Can also be called directly. It sets isDead and turns off every Collider2D on this object so
    /// no more triggers arrive. It then deactivates the GameObject, which also stops running
    /// coroutines such as SlowingDownPlayer.
    /// </summary>
    public void Die()
    {

        levelManager.healthBar.GetComponent<Animator>().Play("PlayerDead");

        isDead = true;

        foreach (Collider2D collider in GetComponents<Collider2D>())
        {
            collider.enabled = false;
        }

        // deathEffectPending ensures the death effect spawns only once, even if Die runs again.
        if (deathEffectPending == true)
        {

            GameObject go = Instantiate(PlayerDeathVFX, transform.position, transform.rotation);

            // The effect copies the body's facing only when the body's scale is exactly (1,1,1) or
            // (-1,1,1); any other scale leaves the prefab's own scale.
            if (playerBody.transform.localScale == new Vector3(-1f, 1f, 1f))
            {

                go.transform.localScale = new Vector3(-1f, 1f, 1f);


            }
            else if (playerBody.transform.localScale == new Vector3(1f, 1f, 1f))
            {

                go.transform.localScale = new Vector3(1f, 1f, 1f);

            }
            deathEffectPending = false;

        }
        isDead = true;

        gameObject.SetActive(false);

    }


    /// <summary>
    /// Waits one second, then restores the base speed from GlobalControl; each slowing hit starts
    /// its own copy, so speed comes back one second after the earliest pending hit.
    /// </summary>
    IEnumerator SlowingDownPlayer()
    {

        yield return new WaitForSeconds(1f);

        moveSpeed = GlobalControl.control.moveSpeed;


    }

    void OnTriggerEnter2D(Collider2D other)
    {

        // Entering a gate marker sets isEnd on the marker's Animator when it has one.
        if (other.tag == "GateMarker")
        {

            if (other.GetComponent<Animator>())
            {

                other.GetComponent<Animator>().SetBool("isEnd", true);

            }

        }



        if (other.tag == "EnemyBullet")
        {

            // Every object tagged EnemyBullet must carry a Bullet component; the branches below
            // choose damage, slowdown and destruction by its type.
            Bullet b = other.gameObject.GetComponent<Bullet>();

            // Plain bullets damage the player unless invincibility is on and are destroyed either
            // way; shotgun bullets and guided rockets follow the same rule.
            if (b.bulletType == Bullet.BulletType.bullet)
            {

                if (GlobalControl.control.playerInvincibleOn == false)
                {

                    hitPlayer(b.HitPoints);

                    GameObject go = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    go.GetComponentInChildren<TextMesh>().text = "-" + b.hitPoints;

                }

                Destroy(other.gameObject);

            }
            else if (b.bulletType == Bullet.BulletType.shotgunBullet)
            {

                if (GlobalControl.control.playerInvincibleOn == false)
                {




                    hitPlayer(b.HitPoints);

                    GameObject go = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    go.GetComponentInChildren<TextMesh>().text = "-" + b.hitPoints;


                }

                Destroy(other.gameObject);

            }else if(b.bulletType == Bullet.BulletType.railgunBullet)
            {
               

                // Random.Range with int bounds excludes the maximum, so this rolls 1 to 3 and
                // damages one time in three; the bullet is destroyed either way.
                hitRoll = Random.Range(1, 4);

                if (hitRoll == 2)
                {
                    if (GlobalControl.control.playerInvincibleOn == false)
                    {


                        hitPlayer(b.HitPoints);

                        GameObject go = Instantiate(hitPoint, transform.position, transform.rotation);
                        Instantiate(bloodVFX, transform.position, transform.rotation);
                        go.GetComponentInChildren<TextMesh>().text = "-" + b.hitPoints;

                    }

                }

                Destroy(other.gameObject);

            }
            else if(b.bulletType == Bullet.BulletType.engineerBossBullet)
            {
                // Engineer boss shots always slow a player who is not invincible, but they damage
                // only on a 2 from rolls of 1 to 9, one time in nine.
                if (GlobalControl.control.playerInvincibleOn == false)
                {

                    moveSpeed = 1.5f;

                    // StartCoroutine cannot run on an inactive GameObject, so this guard skips the
                    // restore timer then.
                    if (gameObject.activeSelf)
                    {

                        StartCoroutine("SlowingDownPlayer");

                    }

                    hitRoll = Random.Range(1, 10);

                    if (hitRoll == 2)
                    {

                        hitPlayer(b.HitPoints);

                        GameObject go = Instantiate(hitPoint, transform.position, transform.rotation);
                        Instantiate(bloodVFX, transform.position, transform.rotation);
                        go.GetComponentInChildren<TextMesh>().text = "-" + b.hitPoints;

                    }
                }
                Destroy(other.gameObject);

            }
            else if(b.bulletType == Bullet.BulletType.railgunBullet || b.bulletType == Bullet.BulletType.flameBullet)
            {

                

                hitRoll = Random.Range(1, 4);

                if (hitRoll == 2)
                {

                    if (GlobalControl.control.playerInvincibleOn == false)
                    {


                        hitPlayer(b.HitPoints);

                        GameObject go = Instantiate(hitPoint, transform.position, transform.rotation);
                        Instantiate(bloodVFX, transform.position, transform.rotation);
                        go.GetComponentInChildren<TextMesh>().text = "-" + b.hitPoints;

                    }

                }

                Destroy(other.gameObject);

            }
            else if(b.bulletType == Bullet.BulletType.enemyBeamBullet)
            {

                // Beam shots are not destroyed; disabling their collider after one hit stops them
                // from hitting again, while an invincible player leaves the collider on.
                if (GlobalControl.control.playerInvincibleOn == false)
                {

                    hitPlayer(b.HitPoints);

                    GameObject go = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    go.GetComponentInChildren<TextMesh>().text = "-" + b.hitPoints;

                    b.GetComponent<Collider2D>().enabled = false;

                }

            }else if(b.bulletType == Bullet.BulletType.enemyGuidedRocket)
            {

                if (GlobalControl.control.playerInvincibleOn == false)
                {

                    hitPlayer(b.HitPoints);

                    GameObject go = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    go.GetComponentInChildren<TextMesh>().text = "-" + b.hitPoints;

                }

                Destroy(other.gameObject);

            }
            else if(b.bulletType == Bullet.BulletType.chemistryBossBullet)
            {

                // Chemistry boss shots both slow and damage on every hit when the player is not
                // invincible.
                if (GlobalControl.control.playerInvincibleOn == false)
                {

                    moveSpeed = 1.5f;

                    if (gameObject.activeSelf)
                    {

                        StartCoroutine("SlowingDownPlayer");

                    }

                    hitPlayer(b.HitPoints);

                    GameObject go = Instantiate(hitPoint, transform.position, transform.rotation);
                    Instantiate(bloodVFX, transform.position, transform.rotation);
                    go.GetComponentInChildren<TextMesh>().text = "-" + b.hitPoints;


                }

                Destroy(other.gameObject);

            }

            // Knockback applies to every enemy bullet, whether or not the player is invincible.
            // The push points from the bullet to the player, flattened to 2D, with a strength of
            // 10 times knockBackForce: a bullet just left of the player with knockBackForce 2
            // pushes by (20, 0). Destroy takes effect at the end of the frame, so the bullet can
            // still be read here.
            Vector3 difference = transform.position - other.transform.position;

            difference.z = 0;

            myRigidBody.AddForce(difference.normalized * 10 * other.GetComponent<Bullet>().knockBackForce);


        }


    }

}
