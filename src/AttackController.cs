/*
 * Each frame, aims the player's gun and chooses the music. Overlap circles around playerTransform
 * set the companion, enemy and boss flags. While an enemy is in range, the first frame switches to
 * a random battle track, and the gun turns toward the nearest object tagged "Enemy" while the gun
 * and player body flip to face it. Otherwise the ambient clip returns once, and the gun points
 * along the player's velocity. ambientMusicPlaying records which track is on, so clips change only
 * on a switch between the two states.
 */
using UnityEngine;

public class AttackController : MonoBehaviour
{
    [HideInInspector]
    public Transform targetEnemy;
    public float detectEnemyRadius;
    public float detectCompanionRadius = 30f;
    public LayerMask whatIsEnemy;
    public LayerMask whatIsBoss;
    public LayerMask whatIsCompanion;
    public Transform playerTransform;
    /// <summary>
    /// The player sprite that gunMoveInEnemyDir flips so it faces the target.
    /// </summary>
    [SerializeField] private GameObject playerBody;
    /// <summary>
    /// True while the ambient clip plays; it lets the clip swap happen once per change of state
    /// rather than every frame.
    /// </summary>
    private bool ambientMusicPlaying = true;
    [HideInInspector]
    public bool IsEnemyAround;
    private GameObject[] enemyTargets;
    private Enemy enemy;
    [Range(0, 80)]
    public float rotationSpeed;
    private Rigidbody2D playerRigidBody;
    PlayerController player;
    public bool IsCompanionAround;
    public bool isBossAround;
    void Start()
    {
        // Looks up the first PlayerController in the scene; playerTransform, used for the overlap
        // checks, is set separately in the inspector.
        player = FindObjectOfType<PlayerController>();
        playerRigidBody = player.GetComponent<Rigidbody2D>();
    }   
    void Update()
    {
        //нужно для стрельбы по боссу когда компаньон рядом
        IsCompanionAround = Physics2D.OverlapCircle(playerTransform.position, detectCompanionRadius, whatIsCompanion);
        IsEnemyAround = Physics2D.OverlapCircle(playerTransform.position, detectEnemyRadius, whatIsEnemy);
        isBossAround = Physics2D.OverlapCircle(playerTransform.position, detectEnemyRadius, whatIsBoss);
        if (IsEnemyAround)
        {
            if (ambientMusicPlaying)
            {
                // Random.Range with int arguments excludes the upper bound, so any battle track
                // can be chosen; an empty battleMusic array would throw here.
                SoundManager.instance.menuMusicSource.clip = SoundManager.instance.battleMusic[Random.Range(0, SoundManager.instance.battleMusic.Length)];
                SoundManager.instance.menuMusicSource.Play();
                ambientMusicPlaying = false;
            }
            // Searches the whole scene by tag, not just the detection circle, so the chosen target
            // may lie beyond detectEnemyRadius.
            enemyTargets = GameObject.FindGameObjectsWithTag("Enemy");
            float distanceToClosestEnemy = Mathf.Infinity;
            Vector3 currentPosition = transform.position;
            foreach (GameObject currentTarget in enemyTargets)
            {
                // Squared distance keeps the same order as true distance without a square root.
                float distanceToTheCurrentTarget = (currentTarget.transform.position - currentPosition).sqrMagnitude;
                if (distanceToTheCurrentTarget < distanceToClosestEnemy)
                {
                    distanceToClosestEnemy = distanceToTheCurrentTarget;
                    targetEnemy = currentTarget.transform;
                    // Called each time a nearer candidate is found, so one frame can turn the gun
                    // several times, with the last turn toward the nearest enemy.
                    gunMoveInEnemyDir();
                }
            }
        }
        else
        {
            if (!ambientMusicPlaying)
            {
                if (!ambientMusicPlaying)
                {
                    SoundManager.instance.menuMusicSource.clip = SoundManager.instance.ambientSound;
                }
                SoundManager.instance.menuMusicSource.Play();
                ambientMusicPlaying = true;
            }

            // Out of combat the gun follows the player's movement.
            gunMove();
        }
    }
    void gunMove()
    {
        Vector2 moveDir = playerRigidBody.velocity;
        if (moveDir != Vector2.zero)
        {
            // Angle of travel in degrees, e.g. velocity (0, -1) gives -90, pointing the gun down.
            float angle = Mathf.Atan2(moveDir.y, moveDir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            if (moveDir.x > 0)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            // Flips the y scale when moving left so the sprite is not upside down; zero x speed
            // keeps the last scale.
            if (moveDir.x < 0)
            {
                transform.localScale = new Vector3(1, -1, 1);
            }
        }
    }
    void gunMoveInEnemyDir()
    {
        // The 3D difference is normalized and then reduced to x and y, which is enough on a flat
        // 2D scene.
        Vector2 moveDir = (targetEnemy.position - transform.position).normalized;
        if (moveDir != Vector2.zero)
        {
            float angle = Mathf.Atan2(moveDir.y, moveDir.x) * Mathf.Rad2Deg;
            Quaternion targetRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            // Moves only part of the way each frame: with rotationSpeed 30 at 0.02 s per frame the
            // factor is 0.6, and 80 or more at slower frame rates reaches 1, a snap.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
            transform.localScale = new Vector3(1, 1, 1);
            // Enemy to the player's left: the gun's y scale is mirrored, and x is mirrored too
            // when the player's own scale is not (1,1,1).
            if (player.transform.position.x > targetEnemy.position.x)
            {
                if (player.transform.localScale == new Vector3 (1,1,1))
                {
                    transform.localScale = new Vector3(1, -1, 1);
                }
                else
                {
                    transform.localScale = new Vector3(-1, -1, 1);
                }
            }
            if (player.transform.position.x > targetEnemy.position.x)
            {
                // The body faces left when the enemy is to the left, and right otherwise.
                playerBody.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                playerBody.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
