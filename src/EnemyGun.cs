/*
 * Fires enemy projectiles on request, limited by a cooldown. Start takes the first child as the
 * muzzle point and copies the muzzle prefab's sprite onto it. Fire then spawns projectiles there
 * according to gunType and plays the shot sound on the first of four SoundManager enemy sources
 * that is idle. Each successful shot moves the next allowed time forward by timeBetweenShots.
 */
using UnityEngine;

public class EnemyGun : MonoBehaviour
{
    public enum GunType { gun, shotGun, laserGun };
    public GunType gunType;

    [HideInInspector]public Transform bulletPoint;
    public Rigidbody2D projectileRB;
    public float timeBetweenShots;
    private Animator gunAnim;
    public GameObject muzzle;
    private SpriteRenderer bulletPointRenderer;
    /// <summary>
    /// Next Time.time at which Fire may shoot; it starts at the float default of 0, so the first
    /// call fires at once.
    /// </summary>
    private float timestamp;
    public AudioClip enemyGunSound;
    private void Start()
    {
        gunAnim = GetComponent<Animator>();
        // The muzzle point must be child 0 of this object; every projectile takes its spawn
        // position and rotation from it.
        bulletPoint = gameObject.transform.GetChild(0);
        bulletPointRenderer = bulletPoint.GetComponent<SpriteRenderer>();
        bulletPointRenderer.sprite = muzzle.GetComponent<SpriteRenderer>().sprite;
    }

    public void Fire() 
    {
        // Calls during the cooldown, or when the gun has no parent, do nothing and leave the
        // timestamp unchanged.
        if(Time.time >= timestamp && transform.parent != null)
        {
            gunAnim.Play("GunRecoil");

            if(gunType == GunType.shotGun) 
            {
                // The shotgun spawns five copies at the same position and rotation, which differ
                // only in bulletNumber, set to 1 through 5.
                Rigidbody2D bullet = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                bullet.GetComponent<Bullet>().bulletNumber = 1;
                Rigidbody2D bullet1 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                bullet1.GetComponent<Bullet>().bulletNumber = 2;
                Rigidbody2D bullet2 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                bullet2.GetComponent<Bullet>().bulletNumber = 3;
                Rigidbody2D bullet3 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                bullet3.GetComponent<Bullet>().bulletNumber = 4;
                Rigidbody2D bullet4 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                bullet4.GetComponent<Bullet>().bulletNumber = 5;

                // Sound goes to the first idle enemy effects source, checked in order 1 to 4; when
                // all four are playing, the shot makes no sound.
                if(!SoundManager.instance.enemyEfxSource.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource2.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx2(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource3.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx3(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource4.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx4(enemyGunSound);
                }
            }
            if(gunType == GunType.gun)
            {
                Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                if(!SoundManager.instance.enemyEfxSource.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource2.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx2(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource3.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx3(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource4.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx4(enemyGunSound);
                }
            }
            if(gunType == GunType.laserGun)
            {
                // The laser is instantiated as a GameObject and parented to the muzzle point, so
                // it moves with the gun.
                GameObject bullet = Instantiate(projectileRB.gameObject, bulletPoint.transform.position, bulletPoint.transform.rotation);
                bullet.transform.parent = bulletPoint;
                if(!SoundManager.instance.enemyEfxSource.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource2.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx2(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource3.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx3(enemyGunSound);
                }else if(!SoundManager.instance.enemyEfxSource4.isPlaying)
                {
                    SoundManager.instance.RandomizeEnemySfx4(enemyGunSound);
                }
            }
            
            // Example: a shot at Time.time 10.0 with timeBetweenShots 0.5 blocks further shots
            // until 10.5.
            timestamp = Time.time + timeBetweenShots;
        }
        
    }
}
