/*
 * Fires the companion's weapon whenever the parent CompanionAttackController reports an enemy in
 * range, limited by a cooldown. The first child transform is the muzzle point: projectiles spawn
 * at its position and rotation, and Start gives it the muzzle prefab's sprite. The gun type
 * decides whether one projectile, five projectiles or a parented laser is spawned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CompanionGun : MonoBehaviour
{
    public enum GunType { gun, shotGun, laserGun };
    public GunType gunType;
    private Transform bulletPoint;
    public Rigidbody2D projectileRB;
    public float timeBetweenShots;
    private Animator gunAnim;
    public GameObject muzzle;
    private SpriteRenderer bulletPointRenderer;
    float timestamp;
    private CompanionAttackController companionAttackController;
    public AudioClip companionGunSound;


    // Use this for initialization
    void Start()
    {
        gunAnim = GetComponent<Animator>();
        bulletPoint = gameObject.transform.GetChild(0);
        bulletPointRenderer = bulletPoint.GetComponent<SpriteRenderer>();
        bulletPointRenderer.sprite = muzzle.GetComponent<SpriteRenderer>().sprite;
        companionAttackController = GetComponentInParent<CompanionAttackController>();
    }

    // Update is called once per frame
    void Update()
    {


        if (companionAttackController.IsEnemyAround)
        {
            Fire();
        }
    }

    public void Fire()
    {
        // timestamp starts at 0, so the first shot fires at once. After a shot at Time.time 3.0
        // with timeBetweenShots 0.5, the next can fire at 3.5. Calls arriving earlier, including
        // outside calls to Fire, do nothing.
        if (Time.time >= timestamp)
        {
            gunAnim.Play("GunRecoil");

            if (gunType == GunType.shotGun)
            {
                SoundManager.instance.RandomizeCompanionSfx(companionGunSound);
                // All five copies spawn at the same point and rotation and differ only in
                // bulletNumber, 1 to 5.
                Rigidbody2D firstFireball = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                firstFireball.GetComponent<Bullet>().bulletNumber = 1;
                Rigidbody2D secondFireball = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                secondFireball.GetComponent<Bullet>().bulletNumber = 2;
                Rigidbody2D thirdFireball = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                thirdFireball.GetComponent<Bullet>().bulletNumber = 3;
                Rigidbody2D fourthFireball = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                fourthFireball.GetComponent<Bullet>().bulletNumber = 4;
                Rigidbody2D fifthFireball = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                fifthFireball.GetComponent<Bullet>().bulletNumber = 5;
            }

            if (gunType == GunType.gun)
            {
                SoundManager.instance.RandomizeCompanionSfx(companionGunSound);
                Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
            }

            if (gunType == GunType.laserGun)
            {
                SoundManager.instance.RandomizeCompanionSfx(companionGunSound);
                GameObject laser = Instantiate(projectileRB.gameObject, bulletPoint.transform.position, bulletPoint.transform.rotation);
                // Parenting the laser to the muzzle makes it move and rotate with the gun after it
                // spawns.
                laser.transform.parent = bulletPoint;
            }

            timestamp = Time.time + timeBetweenShots;
        }
    }
}
