/*
 * Drives one player weapon: Start derives display stats from the projectile prefab, finds the
 * bullet spawn child and looks up a localized name, and Update turns pressed or held Fire input
 * into Fire calls. Fire runs only when the cooldown timestamp has passed, the player's canShoot is
 * true and the gun has a parent. It then spawns one, two or five projectiles, or one laser
 * parented to the gun, depending on gunType. Each shot adds one to gunDepreciation, and on
 * reaching gunMaxDepreciation the inventory is told, the object is disabled and the counter
 * restarts. bulletDamage and attackRate, which the shop and description panel read, stay 0 until
 * Start has run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Gun : MonoBehaviour {
    /// <summary>
    /// Selects the Fire branch: gun spawns one projectile, shotGun five, lightShotGun two, and
    /// laserGun one that is parented to bulletPoint.
    /// </summary>
    public enum GunType {
        gun, shotGun, laserGun, lightShotGun
    }
    public GunType gunType;
    [HideInInspector]
    public Transform bulletPoint;
    public Rigidbody2D projectileRB;
    private Animator gunAnim;
    public GameObject muzzle;
    private SpriteRenderer bulletPointRenderer;
    public GunIventoryImage gunInvevtorymage;
    private PlayerController player;
    [HideInInspector]
    public int bulletDamage;
    [HideInInspector]
    public float attackRate;
    /// <summary>
    /// Earliest Time.time at which Fire may shoot again. It starts at 0, so the first shot is never
    /// delayed.
    /// </summary>
    private float timestamp;
    public float timeBetweenShots;
    public string gunName;
    public int gunPrice;
    public AudioClip gunSound;
    public int gunMaxDepreciation;
    /// <summary>
    /// Shots fired since the last break. Fire compares it for equality with gunMaxDepreciation and
    /// resets it to 0 on a break.
    /// </summary>
    public int gunDepreciation;
    /// <summary>
    /// Index passed to DeactivateBrokenGun, and mapped in Start to the localization key
    /// gun_(gunNumber+1).
    /// </summary>
    public int gunNumber;
    private InventoryManager inventory;

    void Start()
    {
        // Integer average of the bullet's hit point range, truncated: minHitPoints 3 and
        // maxHitPoints 6 give 9 / 2 = 4.
        bulletDamage = ((projectileRB.GetComponent<Bullet>().minHitPoints + projectileRB.GetComponent<Bullet>().maxHitPoints) / 2);
        // Shots per second, rounded to a whole number but stored as a float: timeBetweenShots 0.3
        // gives 1 / 0.3 = 3.33, stored as 3.
        attackRate = Mathf.RoundToInt(1f / timeBetweenShots);
        gunAnim = GetComponent<Animator>();
        // The bullet spawn point must be the gun's first child. The muzzle's sprite is then shown
        // on it.
        bulletPoint = gameObject.transform.GetChild(0);
        bulletPointRenderer = bulletPoint.GetComponent<SpriteRenderer>();
        bulletPointRenderer.sprite = muzzle.GetComponent<SpriteRenderer>().sprite;
        player = FindObjectOfType<PlayerController>();
        inventory = player.GetComponentInChildren<InventoryManager>();
        // Values 0 to 21 pick keys gun_1 to gun_22, so gunNumber 4 reads gun_5. Any other number
        // keeps the inspector value of gunName. Literal backslash-n sequences in the localized
        // text become real line breaks.
        if(gunNumber == 0)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_1"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 1)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_2"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 2)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_3"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 3)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_4"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 4)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_5"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 5)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_6"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 6)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_7"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 7)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_8"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 8)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_9"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 9)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_10"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 10)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_11"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 11)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_12"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 12)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_13"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 13)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_14"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 14)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_15"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 15)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_16"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 16)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_17"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 17)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_18"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 18)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_19"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 19)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_20"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 20)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_21"].Replace("\\n", "" + "\n");
        }
        if (gunNumber == 21)
        {
            gunName = Localization.Locale.CurrentLanguageStrings["gun_22"].Replace("\\n", "" + "\n");
        }
    }

    void Update () {
        // On the frame the button goes down, both checks hold and Fire is called twice. If the
        // first call shoots and timeBetweenShots is above 0, the second is refused because
        // timestamp has already moved forward.
        if ((Input.GetButtonDown("Fire") || CrossPlatformInputManager.GetButtonDown("Fire")))
        {
            Fire ();
        }
        if (Input.GetButton("Fire") || CrossPlatformInputManager.GetButton("Fire"))
        {
            Fire();
        }
    }
    public void Fire () {
        // A gun with no parent never shoots, and player.canShoot being false blocks every shot.
        if (Time.time >= timestamp && player.canShoot && transform.parent != null)
        {
            gunAnim.Play("GunRecoil");
            if (gunType == GunType.shotGun)
            {
                SoundManager.instance.RandomizePlayerSfx(gunSound);
                Rigidbody2D clone;
                clone = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                // All five clones share the same position and rotation and differ only in
                // bulletNumber, 1 to 5.
                clone.GetComponent<Bullet>().bulletNumber = 1;
                Rigidbody2D clone2;
                clone2 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                clone2.GetComponent<Bullet>().bulletNumber = 2;
                Rigidbody2D clone3;
                clone3 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                clone3.GetComponent<Bullet>().bulletNumber = 3;
                Rigidbody2D clone4;
                clone4 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                clone4.GetComponent<Bullet>().bulletNumber = 4;
                Rigidbody2D clone5;
                clone5 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                clone5.GetComponent<Bullet>().bulletNumber = 5;
                // The break happens on the shot that makes the counter equal gunMaxDepreciation.
                // With a maximum of 30, the 30th shot is still fired and then the gun is disabled.
                gunDepreciation += 1;
                if(gunDepreciation == gunMaxDepreciation)
                {
                    // The inventory is told first, using gunNumber, before the object disables
                    // itself. The counter is then reset, so the gun starts fresh if it is
                    // reactivated.
                    player.GetComponentInChildren<InventoryManager>().DeactivateBrokenGun(gunNumber);
                    gameObject.SetActive(false);
                    gunDepreciation = 0;
                    Instantiate(player.gunBrokeText, player.transform.position, player.transform.rotation);
                }
            }
            if (gunType == GunType.lightShotGun)
            {
                SoundManager.instance.RandomizePlayerSfx(gunSound);
                Rigidbody2D clone2;
                clone2 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                // Only bulletNumber 2 and 4 are spawned, a subset of the shotgun's five.
                clone2.GetComponent<Bullet>().bulletNumber = 2;
                Rigidbody2D clone4;
                clone4 = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                clone4.GetComponent<Bullet>().bulletNumber = 4;
                gunDepreciation += 1;
                if (gunDepreciation == gunMaxDepreciation)
                {
                    player.GetComponentInChildren<InventoryManager>().DeactivateBrokenGun(gunNumber);
                    gameObject.SetActive(false);
                    gunDepreciation = 0;
                    Instantiate(player.gunBrokeText, player.transform.position, player.transform.rotation);
                }
            }
            if (gunType == GunType.gun)
            {
                SoundManager.instance.RandomizePlayerSfx(gunSound);
                Rigidbody2D clone;
                clone = Instantiate(projectileRB, bulletPoint.transform.position, bulletPoint.transform.rotation);
                gunDepreciation += 1;
                if (gunDepreciation == gunMaxDepreciation)
                {
                    player.GetComponentInChildren<InventoryManager>().DeactivateBrokenGun(gunNumber);
                    gameObject.SetActive(false);
                    gunDepreciation = 0;
                    Instantiate(player.gunBrokeText, player.transform.position, player.transform.rotation);
                }
            }
            if (gunType == GunType.laserGun)
            {
                SoundManager.instance.RandomizePlayerSfx(gunSound);
                GameObject clone;
                clone = Instantiate(projectileRB.gameObject, bulletPoint.transform.position, bulletPoint.transform.rotation);
                // Parenting the laser to bulletPoint makes it follow the gun as the gun moves and
                // turns.
                clone.transform.parent = bulletPoint;
                gunDepreciation += 1;
                if (gunDepreciation == gunMaxDepreciation)
                {
                    player.GetComponentInChildren<InventoryManager>().DeactivateBrokenGun(gunNumber);
                    gameObject.SetActive(false);
                    gunDepreciation = 0;
                    Instantiate(player.gunBrokeText, player.transform.position, player.transform.rotation);
                }
            }
            // Set only after a shot is taken, so refused calls never push the cooldown back. It is
            // also set when that shot broke the gun.
            timestamp = Time.time + timeBetweenShots;
        }
    }
    /// <summary>
    /// Shows this gun's sprite on whichever GunIventoryImage FindObjectOfType returns. If none
    /// exists, nothing changes.
    /// </summary>
    public void initializeGun () {
        gunInvevtorymage = FindObjectOfType<GunIventoryImage> ();
        if (gunInvevtorymage != null)
        {
            gunInvevtorymage.GetComponent<Image> ().sprite = gameObject.GetComponent<SpriteRenderer> ().sprite;
        }
    }
}
