/*
 * Marks an object as a target each frame while the player is within 8 world units, and never while
 * the Enemy on the same object is dead.
 */
using UnityEngine;

public class Target : MonoBehaviour
{

    [HideInInspector]
    public bool isTarget;

    private PlayerController player;
    private Enemy currentEnemy;

    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        currentEnemy = GetComponent<Enemy>();

    }

    void Update()
    {

        // Uses full 3D positions, so any z difference adds to the distance.
        if (Vector3.Distance(player.transform.position, transform.position) <= 8.0f)
        {
            isTarget = true;
        }
        else
        {
            isTarget = false;
        }

        if (currentEnemy != null)
        {
            if (currentEnemy.isDead == true)
            {
                isTarget = false;
            }
        }

    }
}
