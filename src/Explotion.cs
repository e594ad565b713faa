/*
 * Applies a one-shot explosion as soon as the object starts. It rolls the damage, plays a sound if
 * the effects source is free, then finds colliders on layerMask within radius. Each target with a
 * clear line from the centre, meaning no obstacleMask hit, and with a Rigidbody2D is pushed away.
 * Enemy targets take the damage and show a floating number; if the Enemy is invincible, its child
 * Shield takes the damage instead.
 */
using UnityEngine;

public class Explotion : MonoBehaviour
{
    [SerializeField]private float radius = 1;
    [SerializeField]private float power;
    public LayerMask layerMask;
    public LayerMask obstacleMask;
    public int maxHitPoints;
    public int minHitPoints;
    [HideInInspector]public int hitPoints;
    public AudioClip explotionSound;

    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes the maximum: min 10 and max 20 give a value from 10 to 19.
        hitPoints = Random.Range(minHitPoints, maxHitPoints);
        Explode();
    }

    public int HitPoints { get => hitPoints; }

    void Explode() {
        if (!SoundManager.instance.efxSource.isPlaying)
        {
                SoundManager.instance.RandomizeSfx(explotionSound);
        }

        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radius, layerMask);

        foreach (Collider2D obj in colliders) 
        {
            Transform target = obj.transform;
            Vector3 dir = (target.position - transform.position).normalized;
            float distance = Vector3.Distance(transform.position, target.position);

            // The ray stops at the target's position, so only obstacles between the centre and the
            // target block it.
            if(!Physics2D.Raycast(transform.position, dir, distance, obstacleMask))
            {
            Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
            if (rb != null) 
            {
                Vector3 direction = obj.transform.position - transform.position;
                direction.z = 0;
                // The force is 5 times power, directed away from the centre, and does not depend
                // on distance.
                rb.AddForce(direction.normalized * 5 * power);

                if(obj.GetComponent<Enemy>() != null)
                {
                    if(!obj.GetComponent<Enemy>().invincible)
                    {
                        obj.GetComponent<Enemy>().EnemyHit(hitPoints);

                        GameObject hitPoint = Instantiate(obj.GetComponent<Enemy>().hitPoint, obj.transform.position, obj.transform.rotation);
                        Instantiate(obj.GetComponent<Enemy>().bloodVFX, obj.transform.position, obj.transform.rotation);
                        hitPoint.GetComponentInChildren<TextMesh>().text = "-" + hitPoints.ToString();          
                    }else if(obj.GetComponentInChildren<Shield>() != null)
                    {
                        obj.GetComponentInChildren<Shield>().ShieldHit(hitPoints);
                        GameObject hitPoint = Instantiate(obj.GetComponentInChildren<Shield>().hitPoint, obj.transform.position, obj.transform.rotation);
                        hitPoint.GetComponentInChildren<TextMesh>().text = "-" + hitPoints.ToString();
                    }
                }
            }


            }
        }
    }
}
