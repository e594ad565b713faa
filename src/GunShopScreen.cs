/*
 * Runs the in-game gun shop. PauseGame opens it by freezing time, disabling HUD buttons and
 * playing slide and fade animations, and ResumeGame undoes each of these steps. The browse methods
 * move gunToBuy through the inventory's guns array, and ChoseGun fills the texts from the selected
 * Gun. GetGun spends GlobalControl xPoints only on a gun that is affordable and not yet owned.
 * TopUpWallet and BackToGunShop swap between the shop buttons and a purchase panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GunShopScreen : MonoBehaviour {
    public Font font;
    public GameObject blackScreen;
    [SerializeField]
    private GameObject inGameButtonsTop;
    [SerializeField]
    private GameObject inGameButtonsBottom;
    private Animator bottomAnim;
    private Animator blackScreenAnim;
    [SerializeField]
    private Animator pauseButtonsAnim;
    private InventoryManager inventoryManager;
    /// <summary>
    /// Index into gunsToBuy of the gun on display. It starts at 0 and changes only in ChoseGun.
    /// </summary>
    private int gunToBuy;
    private GameObject[] gunsToBuy;
    [SerializeField]
    private GameObject gunImage;
    [SerializeField]
    private Text attackRate;
    [SerializeField]
    private Text bulletDamage;
    [SerializeField]
    private Text gunName;
    [SerializeField]
    private Animator gunShopBackImageAnim;
    [SerializeField]
    private Text gunPrice;
    [SerializeField]
    private GameObject levelNameText;
    [SerializeField]
    private GameObject selectGun;
    [SerializeField]
    private Animator getButton;
    [SerializeField]
    private GameObject noPointsText;
    [SerializeField]
    private GameObject purchaseSucceed;
    [SerializeField]
    private GameObject purchaseFailure;
    [SerializeField]
    private GameObject iAPPanel;
    public AudioClip buySoundSuccess;
    public AudioClip buySoundDenied;
    public AudioClip buySoundFailure;
    public GameObject pauseButton;
    public GameObject gunshopButton;
    public AudioClip gunShopSound;
    public bool gunShopBarShowed;
    public GameObject pauseScreen;

    private void Awake()
    {
        // Loaded from a Resources folder and applied to the four shop texts before Start runs.
        font = Resources.Load<Font>("fonts/AilmentFont");
        gunPrice.font = font;
        gunName.font = font;
        attackRate.font = font;
        bulletDamage.font = font;
    }

    void Start () {
        bottomAnim = inGameButtonsBottom.GetComponent<Animator> ();
        blackScreenAnim = blackScreen.GetComponent<Animator> ();
        inventoryManager = FindObjectOfType<InventoryManager> ();
        // Shares the inventory's guns array, so the same index also selects gunNames and
        // GlobalControl.control.gunsAvailable.
        gunsToBuy = inventoryManager.guns;
        noPointsText.SetActive(false);
        purchaseSucceed.SetActive(false);
        purchaseFailure.SetActive(false);
        gunName.text = Localization.Locale.CurrentLanguageStrings ["gun_1"].Replace("\\n", "" + "\n");
    }

    void Update () {
        // The Shop key acts only when weaponry is on, the player has not died, and neither the
        // pause screen nor the heal screen is open.
        if ((Input.GetButtonDown ("Shop")) && GlobalControl.control.weaponryOn && !GlobalControl.control.didDie && !pauseScreen.GetComponent<PauseScreen>().pausedScreenActive && !pauseScreen.GetComponent<PauseScreen>().healScreenActive) {
            PauseGame ();
        }
    }
    public void PauseGame () {
        Debug.Log("显示购买枪的界面=================");
        // gunShopBarShowed makes this a toggle: a call while the shop is shown goes to ResumeGame
        // instead.
        if (!gunShopBarShowed) {
            Button[] buttonsInGameButtonsTop = inGameButtonsTop.GetComponentsInChildren<Button> ();
            foreach (Button b in buttonsInGameButtonsTop) {
                b.enabled = false;
            }
            Button[] buttonsInGameButtonsBottom = inGameButtonsBottom.GetComponentsInChildren<Button> ();
            foreach (Button b in buttonsInGameButtonsBottom) {
                b.enabled = false;
            }
            pauseButtonsAnim.gameObject.SetActive(true);
            SoundManager.instance.RandomizeSfx(gunShopSound);
            blackScreen.SetActive (true);
            // A time scale of 0 stops scaled-time gameplay while the shop is open.
            Time.timeScale = 0f;
            levelNameText.SetActive(false);
            bottomAnim.Play ("InGamBtnBottomMoveDown");
            pauseButtonsAnim.Play ("PauseBtnMoveDown");
            blackScreenAnim.Play ("FadeIn");
            pauseButton.GetComponent<Button> ().enabled = false;
            gunshopButton.GetComponent<Button> ().enabled = false;
            gunShopBarShowed = true;
        } else {
            ResumeGame ();
        }
    }

    public void ResumeGame () {
        Button[] buttonsInGameButtonsTop = inGameButtonsTop.GetComponentsInChildren<Button> ();
        foreach (Button b in buttonsInGameButtonsTop) {
            b.enabled = true;
        }
        Button[] buttonsInGameButtonsBottom = inGameButtonsBottom.GetComponentsInChildren<Button> ();
        foreach (Button b in buttonsInGameButtonsBottom) {
            b.enabled = true;
        }
        SoundManager.instance.RandomizeSfx(gunShopSound);
        // Time must be running again before WaitToDeactivate starts, because WaitForSeconds counts
        // scaled time and would never elapse at a scale of 0.
        Time.timeScale = 1f;
        bottomAnim.gameObject.SetActive(true);
        bottomAnim.Play ("InGamBtnBottomMoveUp");
        pauseButtonsAnim.Play ("PauseBtnMoveUp");
        blackScreenAnim.Play ("FadeOut");
        StartCoroutine (WaitToDeactivate ());
        noPointsText.SetActive(false);
        purchaseSucceed.SetActive(false);
        purchaseFailure.SetActive(false);
        pauseButton.GetComponent<Button> ().enabled = true;
        gunshopButton.GetComponent<Button> ().enabled = true;
        gunShopBarShowed = false;
    }

    private IEnumerator WaitToDeactivate() {
        // Leaves 0.4 s for the FadeOut animation before the black screen is hidden.
        yield return new WaitForSeconds (0.4f);
        blackScreen.SetActive (false);
    }

    public void SelectNextGun () {
        SoundManager.instance.RandomizeSfx(gunShopSound);
        noPointsText.SetActive(false);
        purchaseSucceed.SetActive(false);
        purchaseFailure.SetActive(false);
        // Picks gunToBuy + 1 if that index exists. On the last gun the loop does not run and the
        // selection stays.
        for (int i = gunToBuy + 1; i < gunsToBuy.Length; i++) {
            if (i >= 0) {
                ChoseGun (i);
                break;
            }
        }
    }
    public void SelectPrevGun () {
        SoundManager.instance.RandomizeSfx(gunShopSound);
        noPointsText.SetActive(false);
        purchaseSucceed.SetActive(false);
        purchaseFailure.SetActive(false);
        // The i >= 0 check skips index -1. From gun 0 the loop moves on to i = 0 and reselects gun
        // 0; from gun 3 it picks 2.
        for (int i = gunToBuy - 1; i < gunsToBuy.Length; i++) {
            if (i >= 0) {
                ChoseGun (i);
                break;
            }
        }
    }

    public void GetGun() {
        // Affordability is checked before ownership, so the get animations play even for a gun
        // that is already owned.
        if (GlobalControl.control.xPoints >= gunsToBuy [gunToBuy].GetComponent<Gun> ().gunPrice) {
            gunImage.GetComponent<Animator> ().Play ("GetGun");
            selectGun.GetComponent<Animator> ().Play ("SelectGunStart");
            // Points are deducted only here, for a gun not yet available. An owned gun shows the
            // failure message and costs nothing.
            if (GlobalControl.control.gunsAvailable [gunToBuy] == false) {
                inventoryManager.SetGunActive (gunToBuy);
                inventoryManager.ActivateGuns (gunToBuy);
                GlobalControl.control.xPoints -= gunsToBuy [gunToBuy].GetComponent<Gun> ().gunPrice;
                noPointsText.SetActive(false);
                purchaseSucceed.SetActive(true);
                purchaseFailure.SetActive(false);
                SoundManager.instance.RandomizeSfx(buySoundSuccess);
            } else {
                purchaseFailure.SetActive(true);
                purchaseSucceed.SetActive(false);
                SoundManager.instance.RandomizeSfx(buySoundFailure);
            }
        } else {
            // With too few points, the button animator gets the Locked trigger and the no-points
            // message is shown.
            getButton.SetTrigger ("Locked");
            noPointsText.SetActive(true);
            purchaseSucceed.SetActive(false);
            purchaseFailure.SetActive(false);
            SoundManager.instance.RandomizeSfx(buySoundDenied);
        }
    }

    public void TopUpWallet ()
    {
        SoundManager.instance.RandomizeSfx(gunShopSound);
        noPointsText.SetActive(false);
        purchaseSucceed.SetActive(false);
        purchaseFailure.SetActive(false);
        pauseButtonsAnim.Play ("PauseBtnMoveUp");
        iAPPanel.SetActive(true);
        // The purchase panel reuses the PauseBtnMoveDown clip name on its own animator.
        iAPPanel.GetComponent<Animator> ().Play ("PauseBtnMoveDown");
    }

    public void BackToGunShop()
    {
        SoundManager.instance.RandomizeSfx(gunShopSound);
        pauseButtonsAnim.gameObject.SetActive(true);
        // The panel slides up but stays active, while the shop buttons slide back down.
        iAPPanel.GetComponent<Animator>().Play("PauseBtnMoveUp");
        pauseButtonsAnim.Play("PauseBtnMoveDown");
    }

    /// <summary>
    /// Updates gunToBuy together with every shop text, so a later GetGun buys the gun on display.
    /// The price text gets a P suffix, for example 150P.
    /// </summary>
    public void ChoseGun (int i) {
        bulletDamage.text = gunsToBuy [i].GetComponent<Gun> ().bulletDamage.ToString ();
        attackRate.text = gunsToBuy [i].GetComponent<Gun> ().attackRate.ToString ();
        gunImage.GetComponent<Animator> ().Play ("GunShopImage");
        gunShopBackImageAnim.SetTrigger ("Clicked");
        selectGun.GetComponent<Animator> ().Play ("SelectGunIdle");
        gunToBuy = i;
        gunImage.GetComponent<Image> ().sprite = gunsToBuy [i].GetComponent<SpriteRenderer> ().sprite;
        gunName.text = inventoryManager.gunNames[i];
        gunPrice.text = gunsToBuy [i].GetComponent<Gun> ().gunPrice.ToString () + "P";
    }
    public void WatchAd() {
        ShowRewardedAd();
        SoundManager.instance.RandomizeSfx(buySoundSuccess);
    }
    public void ShowRewardedAd()
    {

    }
}
