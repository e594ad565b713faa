/*
 * Aims toward the nearest PlayerTrigger-tagged object and fires the child EnemyGun while that
 * object is within a random radius of 8 to 10. Awake picks an initial target, so Enemy can read
 * targetPlayer before any scan. Each Update's overlap check decides whether to rescan the tagged
 * objects, keep the closest one, turn toward it and fire.
 */
using UnityEngine;

public class EnemyAttackController : MonoBehaviour
{
    [HideInInspector]
    public bool IsPlayerAround;
    public LayerMask whatIsPlayer;
    [Range(0, 60)] public float rotationSpeed;
    public GameObject[] playerTargets;
    public Transform targetPlayer;
    float enemygunRangeRadius;
    private void Awake()
    {
        // Runs in Awake, so targetPlayer is set before Enemy.Start and Update read it. Needs at
        // least one PlayerTrigger object.
        targetPlayer = GameObject.FindGameObjectWithTag("PlayerTrigger").transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Uses the integer overload, giving 8, 9 or 10.
        enemygunRangeRadius = Random.Range(8, 11);
    }

    // Update is called once per frame
    void Update()
    {
        IsPlayerAround = Physics2D.OverlapCircle(transform.position, enemygunRangeRadius, whatIsPlayer);
        if (IsPlayerAround)
        {
            playerTargets = GameObject.FindGameObjectsWithTag("PlayerTrigger");
            float shortestDistance = Mathf.Infinity;
            foreach (GameObject player in playerTargets)
            {
                // Squared distances keep the same order without a square root.
                float distanceToPlayer = (player.transform.position - this.transform.position).sqrMagnitude;
                if (distanceToPlayer < shortestDistance)
                {
                    shortestDistance = distanceToPlayer;
                    targetPlayer = player.transform;
                }
            }
            // Aims and fires once, at the nearest target, when one was found this frame.
            if (shortestDistance < Mathf.Infinity)
            {
                gunMoveInPlayerDir();
                if (Vector3.Distance(targetPlayer.position, transform.position) <= enemygunRangeRadius)
                {
                    if (targetPlayer.gameObject.activeSelf && GetComponentInChildren<EnemyGun>())
                    {
                        GetComponentInChildren<EnemyGun>().Fire();
                    }
                }
            }
        }
    }

    private void gunMoveInPlayerDir()
    {
        Vector2 lookDirection = (targetPlayer.position - transform.position).normalized;

        if (lookDirection != Vector2.zero)
        {
            float angle = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            // Slerp by deltaTime * rotationSpeed eases toward the aim angle instead of snapping; a
            // rotationSpeed of 0 freezes the aim.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationSpeed);
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

            // Flips both axes when the target is to the left.
            if (targetPlayer.position.x < gameObject.transform.position.x)
            {
                gameObject.transform.localScale = new Vector3(-1f, -1f, 1f);
            }
            else
            {
                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
}
