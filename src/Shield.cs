/*
 * A shield with hit points that absorbs bullets by tag and type. Trigger hits go through
 * ShieldHit, which subtracts damage until a shot would bring the points to zero or below. At that
 * point it plays the destroy animation and clears the owner's invincibility, which is either the
 * parent Enemy's flag or the player flag in GlobalControl. After half a second it deactivates
 * itself and refills its points. Some bullet types always deal damage, some only on a random roll,
 * and rockets are destroyed without damage. Beams lose their collider instead of being destroyed.
 */
using UnityEngine;
using System.Collections;

public class Shield : MonoBehaviour
{
    public int healthPoints;
    private int startHealthPoints;
    private Animator anim;
    public GameObject hitPoint;
    int hitRoll;

    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        // Stores the inspector value so DisableShield can refill the shield to full for its next
        // activation.
        startHealthPoints = healthPoints;

    }

    public void ShieldHit(int hitPoints)
    {
        // Damage that would leave zero or less is not subtracted. With 10 points, a 4-point hit
        // leaves 6; a following 6-point hit gives 0, which is not above zero, so the shield breaks
        // while the points stay at 6.
        if (healthPoints - hitPoints > 0)
        {
            healthPoints -= hitPoints;
        }
        else
        {
            anim.Play("ShieldDestroy");
            // GetComponentInParent also checks this GameObject itself before its parents.
            if (GetComponentInParent<Enemy>() != null)
            {
                GetComponentInParent<Enemy>().invincible = false;
            }

            if (GetComponentInParent<PlayerController>() != null)
            {
                GlobalControl.control.playerInvincibleOn = false;
            }
            // Started by name; the delay gives the destroy animation half a second before the
            // object is deactivated.
            StartCoroutine("DisableShield");
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Bullet")
        {
            Bullet bullet = other.gameObject.GetComponent<Bullet>();
            // Plain, sine and shotgun player bullets always deal damage and are consumed.
            if (bullet.bulletType == Bullet.BulletType.bullet || bullet.bulletType == Bullet.BulletType.sinBullet || bullet.bulletType == Bullet.BulletType.shotgunBullet)
            {
                ShieldHit(bullet.HitPoints);

                // Spawns the hit marker at the shield and writes the damage into it with a minus
                // sign.
                GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);
            }
            else if (bullet.bulletType == Bullet.BulletType.railgunBullet || bullet.bulletType == Bullet.BulletType.flameBullet)
            {

                // Integer Random.Range excludes its maximum, so the roll is 1, 2 or 3 and damage
                // lands one time in three; the bullet is destroyed either way.
                hitRoll = Random.Range(1, 4);
                if (hitRoll == 2)
                {
                    ShieldHit(bullet.HitPoints);
                    GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                    getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();

                }
                Destroy(other.gameObject);

            }
            else if (bullet.bulletType == Bullet.BulletType.beamBullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                // The beam is not destroyed; turning off its collider stops it from raising
                // further trigger events.
                bullet.GetComponent<Collider2D>().enabled = false;

            }

            else if (bullet.bulletType == Bullet.BulletType.rocket || bullet.bulletType == Bullet.BulletType.guidedRocket)
            {

                // Rockets are absorbed without taking any points from the shield.
                Destroy(other.gameObject);
            }

            else if (bullet.bulletType == Bullet.BulletType.flacBulletPiece)
            {
                // Flak pieces always deal damage and are consumed, like plain bullets.
                ShieldHit(bullet.HitPoints);
                GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);

            }
        }

        // Enemy-tagged bullets follow their own table of damage rules.
        if (other.tag == "EnemyBullet")
        {
            Bullet bullet = other.gameObject.GetComponent<Bullet>();
            if (bullet.bulletType == Bullet.BulletType.bullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);

            }
            else if (bullet.bulletType == Bullet.BulletType.shotgunBullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);
                Destroy(other.gameObject);

            }

            else if (bullet.bulletType == Bullet.BulletType.railgunBullet)
            {

                hitRoll = Random.Range(1, 4);
                if (hitRoll == 2)
                {
                    ShieldHit(bullet.HitPoints);
                    GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                    getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);

            }

            else if (bullet.bulletType == Bullet.BulletType.engineerBossBullet)
            {
                // Range(1, 10) yields 1 to 9, so these boss bullets deal damage one time in nine
                // and are destroyed either way.
                hitRoll = Random.Range(1, 10);
                if (hitRoll == 2)
                {
                    ShieldHit(bullet.HitPoints);
                    GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                    getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);

            }

            else if (bullet.bulletType == Bullet.BulletType.railgunBullet || bullet.bulletType == Bullet.BulletType.flameBullet)
            {
                // Flame bullets roll for damage one time in three.
                hitRoll = Random.Range(1, 4);
                if (hitRoll == 2)
                {
                    ShieldHit(bullet.HitPoints);
                    GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                    getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                }
                Destroy(other.gameObject);

            }

            else if (bullet.bulletType == Bullet.BulletType.enemyBeamBullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                // As with player beams, the beam stays in place but stops colliding.
                bullet.GetComponent<Collider2D>().enabled = false;

            }

            else if (bullet.bulletType == Bullet.BulletType.enemyGuidedRocket)
            {
                // Guided rockets from enemies deal damage here, unlike player rockets.
                ShieldHit(bullet.HitPoints);
                GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);

            }

            else if (bullet.bulletType == Bullet.BulletType.chemistryBossBullet)
            {
                ShieldHit(bullet.HitPoints);
                GameObject getHit = Instantiate(hitPoint, transform.position, transform.rotation);
                getHit.GetComponentInChildren<TextMesh>().text = "-" + bullet.hitPoints.ToString();
                Destroy(other.gameObject);

            }
        }

    }

    public IEnumerator DisableShield()
    {
        // Resetting the points after deactivation means the shield returns at full strength when
        // it is switched back on.
        yield return new WaitForSeconds(.5F);
        gameObject.SetActive(false);
        healthPoints = startHealthPoints;
    }

}
