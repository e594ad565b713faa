/*
 * Finds the enemy nearest to the companion and aims the gun this component sits on, either toward
 * that enemy or along the companion's velocity. Each Update it also writes the parent Companion's
 * minDistance: 6 with an enemy in range and 2.5 without. That value changes how Companion spaces
 * itself from the player and the enemy. IsEnemyAround and targetEnemy are read by Companion and
 * CompanionGun, so this component drives both movement and firing.
 */
using UnityEngine;

public class CompanionAttackController : MonoBehaviour
{
    private Rigidbody2D companionRigidBody;
    private Companion companion;
    public Transform targetEnemy;
    [HideInInspector]
    public bool IsEnemyAround;
    public float detectEnemyRadius;
    public LayerMask whatIsEnemy;
    public Transform companionTransform;
    [SerializeField]
    private GameObject[] enemyTargets;
    private Enemy enemy;
    [Range(0, 80)]
    public float rotationSpeed;
    [SerializeField]
    private GameObject companionBody;
    private Transform targetPlayer;

    // Use this for initialization
    void Start()
    {
        companion = GetComponentInParent<Companion>();
        companionRigidBody = companion.GetComponent<Rigidbody2D>();
        targetPlayer = FindObjectOfType<PlayerController>().transform;
        // Replaces any inspector mask with the Enemy and Boss layers.
        whatIsEnemy = LayerMask.GetMask("Enemy", "Boss");
    }

    // Update is called once per frame
    void Update()
    {
        // Detection is centered on companionTransform rather than on this object.
        IsEnemyAround = Physics2D.OverlapCircle(companionTransform.position, detectEnemyRadius, whatIsEnemy);

        if (IsEnemyAround)
        {
            this.companion.minDistance = 6;
            // Detection uses layers, but the nearest-enemy search walks every object tagged Enemy
            // in the scene. Squared distances rank targets the same as real ones without a square
            // root. If no object is tagged, targetEnemy keeps its previous value and no aiming
            // happens this frame.
            enemyTargets = GameObject.FindGameObjectsWithTag("Enemy");
            float distance = Mathf.Infinity;
            Vector3 position = transform.position;

            foreach (GameObject target in enemyTargets)
            {
                float curDistance = (target.transform.position - position).sqrMagnitude;
                if (curDistance < distance)
                {
                    distance = curDistance;
                    targetEnemy = target.transform;
                }
            }

            // Aims once, at the nearest enemy, when one was found this frame.
            if (distance < Mathf.Infinity)
            {
                gunMoveInEnemyDir();
            }
        }
        else
        {
            this.companion.minDistance = 2.5f;
            gunMove();
        }
    }

    private void gunMoveInEnemyDir()
    {
        Vector2 direction = (targetEnemy.position - transform.position).normalized;

        if (direction != Vector2.zero)
        {
            float rotationZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            Quaternion rot = Quaternion.AngleAxis(rotationZ, Vector3.forward);

            // Slerping by Time.deltaTime times rotationSpeed turns only part of the way each
            // frame. At rotationSpeed 20 and 60 fps, it covers a third of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * rotationSpeed);

            transform.localScale = new Vector3(1, 1, 1);

            // When the enemy is to the left, the y scale is flipped so the gun sprite isn't drawn
            // upside down. If the companion's scale is not exactly (1,1,1), x is flipped too.
            if (companion.transform.position.x > targetEnemy.position.x)
            {
                if (companion.transform.localScale == new Vector3(1, 1, 1))
                {
                    transform.localScale = new Vector3(1, -1, 1);
                }
                else
                {
                    transform.localScale = new Vector3(-1, -1, 1);
                }
            }
        }
    }


    private void gunMove()
    {
        // Without an enemy, the gun points along the companion's velocity and snaps there at once.
        // A standing companion keeps its last rotation and scale.
        Vector2 direction = companionRigidBody.velocity;

        if (direction != Vector2.zero)
        {
            float rotationZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);

            if (direction.x > 0)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }

            if (direction.x < 0)
            {
                transform.localScale = new Vector3(1, -1, 1);
            }
        }
    }

    private void gunMoveInPlayerDir()
    {
        // Same aiming as gunMoveInEnemyDir, with the player as the target.
        Vector2 direction = (targetPlayer.position - transform.position).normalized;

        if (direction != Vector2.zero)
        {
            float rotationZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            Quaternion rot = Quaternion.AngleAxis(rotationZ, Vector3.forward);

            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * rotationSpeed);

            transform.localScale = new Vector3(1, 1, 1);

            if (companion.transform.position.x > targetPlayer.position.x)
            {
                if (companion.transform.localScale == new Vector3(1, 1, 1))
                {
                    transform.localScale = new Vector3(1, -1, 1);
                }
                else
                {
                    transform.localScale = new Vector3(-1, -1, 1);
                }
            }
        }
    }
}
