/*
 * Each instance is one object in the world that the player can use when standing near it, such as
 * a pickup, locker, box, computer, gate, gun or companion, chosen by the iteractObject value.
 * Start resolves the scene singletons and sets a localized label. Each frame, Update first shows
 * or removes a floating arrow label from the player's distance, then handles an Iteract or Fire
 * press with one branch per object kind. ActivateArrow and DeactivateArrow keep the arrow, the
 * fire-button sprite and player.canShoot in step. Shared progress such as health, XP, owned guns
 * and shield is written to GlobalControl.control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One component drives every interactable kind; behaviour is selected only by iteractObject, so
/// the inspector fields that matter depend on that value. For example, gateToOpen is read only by
/// gateUnlocker and hal9000, and healthPointsToAdd only by firstAidKit.
/// </summary>
public class IteractController : MonoBehaviour
{   
    /// <summary>
    /// Chooses which branch of Start and Update applies to this object; set in the inspector.
    /// </summary>
    public IteractObject iteractObject;
    /// <summary>
    /// Index into GlobalControl.control.gunsAvailable and the value passed to the InventoryManager
    /// when a gun is picked up.
    /// </summary>
    [SerializeField] private int whichGun;
    /// <summary>
    /// Prefab spawned when a locker or box is opened; if it is unassigned, the lid still opens but
    /// nothing is spawned.
    /// </summary>
    [SerializeField] GameObject objectInLocker;
    [SerializeField] GameObject arrowVFX;
    /// <summary>
    /// The arrow instance currently on screen; DeactivateArrow destroys it but does not clear this
    /// reference.
    /// </summary>
    GameObject arrowClone;
    Animator anim;
    /// <summary>
    /// Set once the object has been used; lockers, boxes and the computer-like kinds check it so
    /// their arrow never reappears.
    /// </summary>
    bool hasBeenUsed;
    /// <summary>
    /// Guards against repeating the effect while the player stays in range; ActivateArrow resets it
    /// to false each time the arrow is created.
    /// </summary>
    bool iteractionObjectIsActive;
    /// <summary>
    /// Label shown on the arrow; Start overwrites it for kinds with a localization key, and gun,
    /// companion, companionDeadBody and easterEgg keep the inspector value.
    /// </summary>
    [SerializeField] public string objectName;
    FireButtonImage fireButtonImage;
    /// <summary>
    /// True from ActivateArrow until the player leaves the radius, even after DeactivateArrow
    /// removed the arrow, so the arrow is not recreated while the player lingers and key presses
    /// still reach the handlers.
    /// </summary>
    bool arrowCreated;
    /// <summary>
    /// Distance in world units at which the arrow appears; gates force it to 3 in Start.
    /// </summary>
    [SerializeField] float detectPlayerRadius;
    PlayerController player;
    InventoryManager inventoryManager;
    /// <summary>
    /// True while the arrow is visible; ShootingWithDelay reads it to decide whether shooting stays
    /// blocked.
    /// </summary>
    bool arrowActive;
    Gates gates;
    [SerializeField] int gateToOpen;
    AttackController attackController;
    LevelManager levelManager;
    [SerializeField] int healthPointsToAdd;
    Companion companion;
    PlayerText playerText;
    public int whichComp;
    [SerializeField] int healthPointsToExtend;
    public AudioClip boxOpenSound;
    public AudioClip computerSound;
    public AudioClip weaponryComputerSound;
    public AudioClip gunPickUpSound;
    public GameObject objectToActivate;
    public GameObject objectToDeactivate;
    public GameObject computerMapMarker;

    /// <summary>
    /// Pickup gate for the consumable and gun branches: it is set true when timeLeft goes negative
    /// and cleared after each handled press.
    /// </summary>
    bool canPickUp;
    /// <summary>
    /// Countdown that is decreased by Time.frameCount on each press on a pickup; starts at 70 in
    /// Start.
    /// </summary>
    float timeLeft;

    void Start()
    {
        // 60 + 10 = 70; because Time.frameCount counts frames since the game began, any press
        // after frame 70 drives this below zero at once.
        timeLeft = 60f + 10f;
        canPickUp = false;
        anim = GetComponent<Animator>();
        fireButtonImage = FindObjectOfType<FireButtonImage>();
        // Resets the shared fire button to its attack sprite; ActivateArrow swaps it to the
        // interact sprite later.
        fireButtonImage.GetComponent<Image>().sprite = fireButtonImage.attackImage;
        player = FindObjectOfType<PlayerController>();
        attackController = FindObjectOfType<AttackController>();
        // The InventoryManager is looked up on the AttackController's GameObject, not on this
        // object.
        inventoryManager = attackController.GetComponent<InventoryManager>();
        // Non-null only on objects that also carry Gates; the gate branches in Update depend on
        // it.
        gates = GetComponent<Gates>();
        levelManager = FindObjectOfType<LevelManager>();
        // Non-null only on companion objects; used when a companion is recruited.
        companion = GetComponent<Companion>();
        // The player's speech text; its enabled state decides whether the arrow shows a label.
        playerText = player.GetComponentInChildren<PlayerText>();

        // Each kind reads its own localization key; the literal two-character sequence backslash-n
        // in the stored text becomes a real line break.
        if (iteractObject == IteractObject.xpPack)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["xppack"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.container)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["container"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.captainLog)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["captainconsole"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.securityConsole)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["securityconsole"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.hal9000)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["hal9000"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.robotBay)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["robotbay"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.solarMachine)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["solarbattery"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.recoveryConsole)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["recoveryconsole"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.bed)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["bed"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.weaponryComputer)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["weaponryconsole"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.speedIncreaser)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["speedincreaser"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.healthExtender)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["healthextender"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.powerShield)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["powershield"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.firstAidKit)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["firstaidkit"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.firePower)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["firepower"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.box)
        {

            objectName = Localization.Locale.CurrentLanguageStrings["box"].Replace("\\n", "\n");

        }

        if (iteractObject == IteractObject.locker)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["locker"].Replace("\\n", "\n");
        }

        if (iteractObject == IteractObject.recoveryCapsule)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["recoveryCapsule"].Replace("\\n", "\n");
        }

        // A gate's label is the localized word plus its Gates.gateNumber, for example "Door 3"
        // when the number is 3.
        if (iteractObject == IteractObject.gate)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["door"].Replace("\\n", "\n")  + " " + gameObject.GetComponent<Gates>().gateNumber;
            // Overrides the inspector radius so every gate uses the same detection distance.
            detectPlayerRadius = 3f;
        }
        // Computers reuse the generic computer label and make the child TextMesh larger and
        // non-bold.
        if (iteractObject == IteractObject.computer)
        {

            objectName = Localization.Locale.CurrentLanguageStrings["computer"].Replace("\\n", "\n");
            gameObject.GetComponentInChildren<TextMesh>().fontSize = 45;
            gameObject.GetComponentInChildren<TextMesh>().fontStyle = FontStyle.Normal;
        }
        // A gateUnlocker looks like a computer and also gets a map marker, parented to it and
        // scaled 20 by 20, which is hidden again when it is used.
        if (iteractObject == IteractObject.gateUnlocker)
        {
            objectName = Localization.Locale.CurrentLanguageStrings["computer"].Replace("\\n", "\n");
            gameObject.GetComponentInChildren<TextMesh>().fontSize = 45;
            gameObject.GetComponentInChildren<TextMesh>().fontStyle = FontStyle.Normal;
            GameObject obj = Instantiate(computerMapMarker, transform.position, transform.rotation);
            obj.SetActive(true);
            obj.transform.parent = gameObject.transform;
            obj.transform.localScale = new Vector2(20, 20);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Arrow phase: inside the radius, the kinds that qualify get an arrow once; outside it,
        // the arrow is removed.
        if (Vector3.Distance(player.transform.position, transform.position) <= detectPlayerRadius)
        {
            // Items, computers, lockers, boxes and guns only show their arrow when no enemy is
            // near, while gates and companions below ignore enemies.
            if (!attackController.IsEnemyAround)
            {
                //xppack
                if ((iteractObject == IteractObject.xpPack || iteractObject == IteractObject.firePower || iteractObject == IteractObject.speedIncreaser ||
                    iteractObject == IteractObject.powerShield || iteractObject == IteractObject.firstAidKit || iteractObject == IteractObject.healthExtender) && !arrowCreated)
                {
                    // Consumables have no hasBeenUsed check, but they disable and destroy
                    // themselves after use, so the arrow cannot return.
                    ActivateArrow();
                }
                    if ((iteractObject == IteractObject.companionDeadBody) && !arrowCreated)
                {
                    ActivateArrow();
                }
                // A locker shows its arrow only until it has been opened once.
                if (iteractObject == IteractObject.locker && !arrowCreated && !hasBeenUsed)
                {
                    ActivateArrow();
                }
                // Computer-like kinds get one arrow; after use hasBeenUsed keeps them silent even
                // if the player leaves and comes back.
                if ((iteractObject == IteractObject.computer || iteractObject == IteractObject.weaponryComputer || iteractObject == IteractObject.captainLog ||
                    iteractObject == IteractObject.gateUnlocker || iteractObject == IteractObject.hal9000 || iteractObject == IteractObject.container ||
                    iteractObject == IteractObject.solarMachine || iteractObject == IteractObject.securityConsole || iteractObject == IteractObject.robotBay ||
                    iteractObject == IteractObject.bed || iteractObject == IteractObject.recoveryConsole || iteractObject == IteractObject.easterEgg ||
                    iteractObject == IteractObject.recoveryCapsule) && !arrowCreated && !hasBeenUsed)
                {
                    ActivateArrow();
                }
                if (iteractObject == IteractObject.box && !arrowCreated && !hasBeenUsed)
                {
                    ActivateArrow();
                }
                // Guns raise the description panel together with the arrow; DeactivateArrow lowers
                // it.
                if (iteractObject == IteractObject.gun && !arrowCreated)
                {
                    ActivateArrow();
                    levelManager.gunDescriptionPanelAnim.Play("GunDescriptionPanelUp");
                }
            }
            // Only locked gates offer interaction; an unlocked gate shows no arrow.
            if (iteractObject == IteractObject.gate && !arrowCreated && gates.gateLocked)
            {
                ActivateArrow();
            }
            // Companions, like gates, can be approached even with enemies around.
            if (iteractObject == IteractObject.companion && !arrowCreated)
            {
                ActivateArrow();
            }
        }
        else if (Vector3.Distance(player.transform.position, transform.position) > detectPlayerRadius && arrowCreated)
        {
            // Leaving the radius clears arrowCreated so the arrow can appear on the next approach,
            // and gives shooting back at once.
            DeactivateArrow();
            arrowCreated = false;
            player.canShoot = true;
        }


        // The Fire button doubles as the interact button on touch input, which is why
        // ActivateArrow blocks shooting while an arrow is up.
        if (Input.GetButtonDown("Iteract") || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Fire"))
        {
            // The easter egg shows its phrase on every press in range, but the arrow removal and
            // shooting delay run only the first time.
            if (iteractObject == IteractObject.easterEgg && arrowCreated)
            {
                StartCoroutine(GeneratePhrase());
                hasBeenUsed = true;
                

                if (!iteractionObjectIsActive)
                {
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    ShootingWithDelay();
                }
            }

            // One-shot consoles: show the phrase, hide the player's speech, toggle the linked
            // objects, mark as used and play the computer sound.
            if ((iteractObject == IteractObject.computer || iteractObject == IteractObject.container || iteractObject == IteractObject.solarMachine ||
                iteractObject == IteractObject.securityConsole || iteractObject == IteractObject.recoveryConsole ||
                iteractObject == IteractObject.robotBay || iteractObject == IteractObject.bed || iteractObject == IteractObject.recoveryCapsule) && arrowCreated && !iteractionObjectIsActive)
            {
                StartCoroutine(GeneratePhrase());
                // Hiding the player's own text keeps it from overlapping the object's phrase.
                playerText.textComponent.enabled = false;

                if (objectToActivate != null)
                {
                    objectToActivate.SetActive(true);
                }
                if (objectToDeactivate != null)
                {
                    objectToDeactivate.SetActive(false);
                }

                // hasBeenUsed stops the arrow from being recreated for this console in later
                // frames.
                hasBeenUsed = true;
                SoundManager.instance.RandomizeSfx(computerSound);
                
                DeactivateArrow();
                iteractionObjectIsActive = true;
                ShootingWithDelay();
            }
            // Unlocking consoles do the visible part on each press while in range; the gate unlock
            // below happens only once per arrow.
            if ((iteractObject == IteractObject.gateUnlocker || iteractObject == IteractObject.hal9000) && arrowCreated)
            {
                playerText.textComponent.enabled = false;

                if (objectToActivate != null)
                {
                    objectToActivate.SetActive(true);
                }
                if (objectToDeactivate != null)
                {
                    objectToDeactivate.SetActive(false);
                }

                hasBeenUsed = true;
                // Hides the map marker that Start created for a gateUnlocker.
                if (GetComponentInChildren<ComputerMapMarker>() != null)
                {
                    GetComponentInChildren<ComputerMapMarker>().gameObject.SetActive(false);
                }
                SoundManager.instance.RandomizeSfx(computerSound);
                

                if (!iteractionObjectIsActive)
                {
                    // Unlocks every gate in the scene whose gateNumber equals gateToOpen and
                    // spawns that gate's marker on it, so several gates can share one number.
                    foreach (Gates g in FindObjectsOfType<Gates>())
                    {
                        if (g.gateNumber == gateToOpen)
                        {
                            g.gateLocked = false;
                            GameObject obj = Instantiate(g.gateMarker, g.transform.position, transform.rotation);
                            obj.transform.parent = g.transform;
                            obj.SetActive(true);
                        }
                    }
                    StartCoroutine(GeneratePhrase());
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    ShootingWithDelay();
                }
            }
            // Besides the usual console steps, this switches on the shared weaponryOn flag.
            if (iteractObject == IteractObject.weaponryComputer && arrowCreated && !iteractionObjectIsActive)
            {
                StartCoroutine(GeneratePhrase());
                playerText.textComponent.enabled = false;

                SoundManager.instance.RandomizeSfx(weaponryComputerSound);
                DeactivateArrow();
                iteractionObjectIsActive = true;
                ShootingWithDelay();

                GlobalControl.control.weaponryOn = true;

                if (objectToActivate != null)
                {
                    objectToActivate.SetActive(true);
                }
                if (objectToDeactivate != null)
                {
                    objectToDeactivate.SetActive(false);
                }
                hasBeenUsed = true;
            }
            // The captain's log plays its animation when an Animator exists and sets the player's
            // finalMonolog flag.
            if (iteractObject == IteractObject.captainLog && arrowCreated && !iteractionObjectIsActive)
            {
                SoundManager.instance.RandomizeSfx(weaponryComputerSound);
                if (gameObject.GetComponent<Animator>() != null)
                {
                    gameObject.GetComponent<Animator>().Play("CaptainsLogAnim");
                }
                StartCoroutine(GeneratePhrase());
                playerText.textComponent.enabled = false;
                DeactivateArrow();
                iteractionObjectIsActive = true;
                ShootingWithDelay();
                
                player.finalMonolog = true;
                hasBeenUsed = true;
            }

            // Opening a locker plays the open animation and sound on each press in range; the
            // content is spawned at most once per arrow.
            if (iteractObject == IteractObject.locker && arrowCreated)
            {
                DeactivateArrow();
                if (anim != null)
                {
                    anim.SetBool("isOpened", true);
                }
                hasBeenUsed = true;

                SoundManager.instance.RandomizeSfx(boxOpenSound);

                if (!iteractionObjectIsActive && objectInLocker)
                {
                    // The locker's content is spawned rotated 90 degrees around Z, at 0.8 scale on
                    // the WorldObjects layer, order 2.
                    GameObject lockerClone = Instantiate(objectInLocker, transform.position, Quaternion.Euler(0, 0, 90));
                    lockerClone.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    lockerClone.GetComponent<SpriteRenderer>().sortingLayerName = "WorldObjects";
                    lockerClone.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    iteractionObjectIsActive = true;
                }
            }

            // Gun pickup uses the same timeLeft and canPickUp gate as the consumables.
            if (iteractObject == IteractObject.gun && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {
                    // A gun the player already owns is not taken; the player says so instead.
                    if (!GlobalControl.control.gunsAvailable[gameObject.GetComponent<IteractController>().whichGun])
                    {

                        if (!iteractionObjectIsActive)
                        {
                            SoundManager.instance.RandomizeSfx(gunPickUpSound);
                            levelManager.gunInventoryButton.GetComponent<Animator>().Play("UI_UpdateAnimation");
                            DeactivateArrow();
                            // Both calls receive whichGun; SetGunActive runs before ActivateGuns.
                            inventoryManager.SetGunActive(whichGun);
                            inventoryManager.ActivateGuns(whichGun);
                            GetComponent<SpriteRenderer>().enabled = false;
                            // Disabling this component stops Update, so the gun cannot be taken
                            // twice during the 0.7 s before the root is destroyed.
                            GetComponent<IteractController>().enabled = false;
                            // The 0.7 s delay outlasts the 0.6 s WaitToShoot coroutine started on
                            // this component, so canShoot is restored before the object holding it
                            // is destroyed.
                            Destroy(transform.root.gameObject, 0.7f);
                            iteractionObjectIsActive = true;
                            ShootingWithDelay();
                        }
                    }
                    else
                    {
                        DeactivateArrow();
                        playerText.AlreadyHaveThisGun();
                    }
                    canPickUp = false;
                }
            }


            // A locked gate only plays its locked sound and shows its phrase; opening it depends
            // on a gateUnlocker with a matching number.
            if (iteractObject == IteractObject.gate && arrowCreated)
            {
                playerText.textComponent.enabled = false;
                if (!iteractionObjectIsActive)
                {
                    SoundManager.instance.RandomizeSfx(gameObject.GetComponent<Gates>().locked);
                    StartCoroutine(GeneratePhrase());
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    ShootingWithDelay();
                }
            }
            // Recruiting a companion works once and then disables this controller for good.
            if (iteractObject == IteractObject.companion && arrowCreated)
            {
                playerText.textComponent.enabled = false;
                if (!iteractionObjectIsActive)
                {
                    SoundManager.instance.RandomizeSfx(player.companionCall);
                    DeactivateArrow();
                    iteractionObjectIsActive = true;

                    companion.readyToGo = true;
                    // SetCompanion runs only when the companion at index whichComp is not yet
                    // marked available.
                    if (!GlobalControl.control.companionsAvailable[whichComp])
                    {
                        levelManager.SetCompanion(whichComp);
                    }
                    gameObject.GetComponent<IteractController>().enabled = false;
                    ShootingWithDelay();
                    playerText.TalkToCompanion();
                    if (objectToActivate != null)
                    {
                        objectToActivate.SetActive(true);
                    }
                    if (objectToDeactivate != null)
                    {
                        objectToDeactivate.SetActive(false);
                    }
                }
            }
            // A dead companion only triggers the player's line; the arrow can reappear on a later
            // approach.
            if (iteractObject == IteractObject.companionDeadBody && arrowCreated)
            {
                playerText.textComponent.enabled = false;
                if (!iteractionObjectIsActive)
                {
                    DeactivateArrow();
                    iteractionObjectIsActive = true;
                    ShootingWithDelay();
                    playerText.TalkToDeadCompanion();
                }
            }

            // First aid only applies when health is below the maximum; otherwise the player says
            // they are healthy.
            if (iteractObject == IteractObject.firstAidKit && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {
                    if (GlobalControl.control.healthPoints < GlobalControl.control.maxHealthPoints)
                    {
                        SoundManager.instance.RandomizeSfx(player.healSound);
                        if (!iteractionObjectIsActive)
                        {
                            DeactivateArrow();
                            if (GlobalControl.control.healthPoints < GlobalControl.control.maxHealthPoints)
                            {
                                // Adds the full amount only if it fits: max 100, health 20 and add
                                // 50 gives 80 > 50, so health becomes 70 and "+50" shows; health
                                // 70 gives 30, so the else branch shows "+30" and sets health to
                                // 100.
                                if (GlobalControl.control.maxHealthPoints - GlobalControl.control.healthPoints > healthPointsToAdd)
                                {
                                    GlobalControl.control.healthPoints += healthPointsToAdd;
                                    GameObject healClone = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                                    healClone.GetComponentInChildren<TextMesh>().text = "+" + healthPointsToAdd.ToString();
                                    // Only the full-amount case plays the health bar animation.
                                    levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHealthAnim");
                                }
                                else
                                {
                                    GameObject healClone = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                                    healClone.GetComponentInChildren<TextMesh>().text = "+" + (GlobalControl.control.maxHealthPoints - GlobalControl.control.healthPoints).ToString();
                                    GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints; //just for the case if my hp not equal 100 and healthpointsAdd is 50 so it will be 95 for instance
                                }

                            }
                            GetComponent<SpriteRenderer>().enabled = false;
                            GetComponent<IteractController>().enabled = false;
                            Destroy(transform.root.gameObject, 0.7f);
                            iteractionObjectIsActive = true;
                            ShootingWithDelay();

                        }
                    }
                    else
                    {
                        DeactivateArrow();
                        playerText.AlreadyHealthy();

                    }
                    canPickUp = false;
                }
            }     

            // A health extender raises both maximum and current health by healthPointsToExtend,
            // with no upper limit, for example 100/80 with 25 becomes 125/105.
            if (iteractObject == IteractObject.healthExtender && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(player.healSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();

                        GlobalControl.control.maxHealthPoints += healthPointsToExtend;
                        GlobalControl.control.healthPoints += healthPointsToExtend;

                        GameObject healClone = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                        healClone.GetComponentInChildren<TextMesh>().text = "+" + healthPointsToExtend.ToString();
                        levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHealthAnim");

                        GetComponent<SpriteRenderer>().enabled = false;
                        GetComponent<IteractController>().enabled = false;
                        Destroy(transform.root.gameObject, 0.7f);
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                    canPickUp = false;
                }
            }

            // A shield is granted only when the shared shield button is off; otherwise the player
            // says they already have one.
            if (iteractObject == IteractObject.powerShield && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {
                    if (!GlobalControl.control.shieldButtonOn)
                    {
                        SoundManager.instance.RandomizeSfx(player.pickUpSound);
                        if (!iteractionObjectIsActive)
                        {
                            DeactivateArrow();
                            levelManager.shield.GetComponent<Animator>().Play("UI_UpdateAnimation");
                            GlobalControl.control.shieldButtonOn = true;
                            GetComponent<SpriteRenderer>().enabled = false;
                            GetComponent<IteractController>().enabled = false;
                            Destroy(transform.root.gameObject, 0.7f);
                            iteractionObjectIsActive = true;
                            ShootingWithDelay();
                        }
                    }
                    else
                    {
                        DeactivateArrow();
                        playerText.AlreadyWithShield();
                      
                    }
                  
                    canPickUp = false;
                }
            }

            // An XP pack adds a fixed 300 to the shared xPoints and floats "XP +300" over the
            // player.
            if (iteractObject == IteractObject.xpPack && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(player.pickUpSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        GlobalControl.control.xPoints = GlobalControl.control.xPoints + 300;

                        levelManager.pointsText.GetComponent<Animator>().Play("UIText_UpdateAnimation");

                        GameObject healClone = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                        healClone.GetComponentInChildren<TextMesh>().text = "XP +300";

                        GetComponent<SpriteRenderer>().enabled = false;
                        GetComponent<IteractController>().enabled = false;
                        Destroy(transform.root.gameObject, 0.7f);
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                    canPickUp = false;
                }
            }

            // Fire power divides the time between shots of the player's child Gun by 1.5, so 0.3 s
            // becomes 0.2 s; repeated pickups keep compounding.
            if (iteractObject == IteractObject.firePower && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(player.pickUpSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        
                        // Only the Gun component found in the player's children is changed, not
                        // the shared GlobalControl state.
                        player.GetComponentInChildren<Gun>().timeBetweenShots /= 1.5f;

                        GameObject healClone = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                        healClone.GetComponentInChildren<TextMesh>().text = Localization.Locale.CurrentLanguageStrings["firerate"].Replace("\\n", "\n");

                        GetComponent<SpriteRenderer>().enabled = false;
                        GetComponent<IteractController>().enabled = false;
                        Destroy(transform.root.gameObject, 0.7f);
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                    canPickUp = false;
                }
            }

            // Speed pickups add a fixed 0.22 to the shared moveSpeed, so each further pickup adds
            // the same amount again.
            if (iteractObject == IteractObject.speedIncreaser && arrowCreated)
            {
                timeLeft -= Time.frameCount;
                if (timeLeft < 0)
                {
                    canPickUp = true;
                }
                if (canPickUp)
                {
                    SoundManager.instance.RandomizeSfx(player.pickUpSound);
                    if (!iteractionObjectIsActive)
                    {
                        DeactivateArrow();
                        GlobalControl.control.moveSpeed = GlobalControl.control.moveSpeed + 0.22f;

                        GameObject healClone = Instantiate(player.firstAidPoint, player.transform.position, player.transform.rotation);
                        healClone.GetComponentInChildren<TextMesh>().text = Localization.Locale.CurrentLanguageStrings["speedinc"].Replace("\\n", "\n");

                        GetComponent<SpriteRenderer>().enabled = false;
                        GetComponent<IteractController>().enabled = false;
                        Destroy(transform.root.gameObject, 0.7f);
                        iteractionObjectIsActive = true;
                        ShootingWithDelay();
                    }
                    canPickUp = false;
                }
            }

            // Boxes behave like lockers, except that the content spawns unrotated.
            if (iteractObject == IteractObject.box && arrowCreated)
            {
                DeactivateArrow();
                if (anim != null)
                {
                    anim.SetBool("isOpened", true);
                }
                hasBeenUsed = true;
                SoundManager.instance.RandomizeSfx(boxOpenSound);

                if (!iteractionObjectIsActive && objectInLocker)
                {
                    GameObject lockerClone = Instantiate(objectInLocker, transform.position, Quaternion.identity);
                    lockerClone.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    lockerClone.GetComponent<SpriteRenderer>().sortingLayerName = "WorldObjects";
                    lockerClone.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    iteractionObjectIsActive = true;
                }
            }
        }
        
    }

    /// <summary>
    /// Creates the arrow label, switches the fire button to its interact sprite and blocks shooting
    /// until the arrow is removed and WaitToShoot has run.
    /// </summary>
    public void ActivateArrow()
    {
        player.canShoot = false;
        fireButtonImage.GetComponent<Image>().sprite = fireButtonImage.iteractImage;
        fireButtonImage.GetComponent<Animator>().Play("UI_UpdateAnimation");

        arrowClone = Instantiate(arrowVFX, transform.position, Quaternion.identity);
        // Places the arrow text on the PlayerText sorting layer so it draws above the world
        // sprites.
        arrowClone.GetComponentInChildren<MeshRenderer>().sortingLayerName = "PlayerText";
        arrowClone.GetComponentInChildren<MeshRenderer>().sortingOrder = 2;
        // A gun shows its own gunName; other kinds show objectName.
        if (gameObject.GetComponent<Gun>())
        {
            // While the player's speech text is shown the arrow label is left empty so the two
            // texts do not overlap.
            if (playerText.textComponent.enabled)
            {
                arrowClone.GetComponentInChildren<TextMesh>().text = null;
            }
            else
            {
                arrowClone.GetComponentInChildren<TextMesh>().text = gameObject.GetComponent<Gun>().gunName;
            }
        }
        else
        {
            if(playerText.textComponent.enabled)
            {
                arrowClone.GetComponentInChildren<TextMesh>().text = null;
            }
            else
            {
                arrowClone.GetComponentInChildren<TextMesh>().text = objectName;
            }
        }

        // Resetting iteractionObjectIsActive here is what allows a fresh interaction on each new
        // approach for kinds without a hasBeenUsed check.
        arrowCreated = true;
        arrowActive = true;
        iteractionObjectIsActive = false;
    }

    /// <summary>
    /// Removes the arrow and restores the attack sprite, but leaves arrowCreated set, so Update
    /// will not spawn a new arrow until the player leaves the radius.
    /// </summary>
    void DeactivateArrow()
    {
        fireButtonImage.GetComponent<Image>().sprite = fireButtonImage.attackImage;
        fireButtonImage.GetComponent<Animator>().Play("UI_UpdateAnimation");
        // The 0.1 s delay lets the button animation start before the arrow disappears.
        Destroy(arrowClone, 0.1f);
        arrowActive = false;
        if (iteractObject == IteractObject.gun)
        {
            levelManager.gunDescriptionPanelAnim.Play("GunDescriptionPanelDown");
        }
    }

    /// <summary>
    /// Shows the first MeshRenderer found on this object or its children, normally the phrase text,
    /// for a while and then hides it again.
    /// </summary>
    IEnumerator GeneratePhrase()
    {

        GetComponentInChildren<MeshRenderer>().enabled = true;
        GetComponentInChildren<MeshRenderer>().sortingLayerName = "PlayerText";
        GetComponentInChildren<MeshRenderer>().sortingOrder = 2;

        // The int overload of Random.Range excludes the upper bound, so the wait is 6 or 7
        // seconds.
        yield return new WaitForSeconds(Random.Range(6, 8));
        GetComponentInChildren<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Re-enables shooting 0.6 s after an interaction, so the same Fire press does not also fire a
    /// shot.
    /// </summary>
    IEnumerator WaitToShoot()
    {

        yield return new WaitForSeconds(0.6f);
        player.canShoot = true;
    }

    /// <summary>
    /// Every call follows DeactivateArrow, which clears arrowActive, so in practice it starts
    /// WaitToShoot; the first branch only keeps shooting blocked while an arrow is still up.
    /// </summary>
    private void ShootingWithDelay()
    {
        if (arrowActive)
        {
            player.canShoot = false;
        }
        else if (!arrowActive)
        {
            StartCoroutine(WaitToShoot());
        }
    }

    /// <summary>
    /// Interactable kinds; Start, the arrow checks and the press handlers in Update each test for
    /// these values.
    /// </summary>
    public enum IteractObject { locker, computer, gun, gate, gateUnlocker, box, firstAidKit, companion, weaponryComputer, healthExtender, powerShield, speedIncreaser, xpPack, firePower, captainLog, companionDeadBody, easterEgg, recoveryCapsule, recoveryConsole, bed, solarMachine, robotBay, securityConsole, hal9000, container };
}
