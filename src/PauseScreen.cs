/*
 * Runs the in-game overlays: the pause menu, the heal panel and the rating prompt. Opening one
 * sets time scale to 0, fades in a black screen, disables some HUD buttons and slides panels with
 * animator clips; closing reverses these steps. Update maps the Heal and Pause inputs to these
 * overlays, but only while the game-over, tutorial and gun-shop screens are inactive and no
 * conflicting overlay is open. pausedScreenActive, healScreenActive, healBarShowed and
 * rateUsBarShowed record what is open and block one another. Healing adds up to 200 health, capped
 * at the maximum, either from a rewarded-video callback or by spending 200 points. Both rating
 * choices save settings and load the next scene after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PauseScreen : MonoBehaviour
{
    public GameObject blackScreen;

    [SerializeField]
    private GameObject inGameButtonsTop;

    [SerializeField]
    private GameObject inGameButtonsBottom;

    private Animator topAnim;
    private Animator bottomAnim;
    private Animator blackScreenAnim;

    [SerializeField]
    private GameObject pauseButtons;
    
    private Animator pauseButtonsAnim;

    [SerializeField]
    private GameObject optionsBar;
    
    private Animator optionsBarAnim;
    /// <summary>
    /// Tracks whether the options bar was last told to appear. ResumeGame resets it to false.
    /// </summary>
    private bool appeared;

    [SerializeField]
    private GameObject questionToMenu;
    
    private Animator questionToMenuAnim;

    [SerializeField]
    private GameObject rateUsBar;
    
    private Animator rateUsBarAnim;

    public GameObject ailmentLogo;

    private AudioSource audioSource;
    public AudioClip buySoundSuccess;
    public AudioClip buySoundFail;

    public LevelManager levelManager;

    public Options options;

    /// <summary>
    /// Found in Start with FindObjectOfType. Update reads its gunShopBarShowed every frame, so a
    /// GunShopScreen must exist in the scene.
    /// </summary>
    private GunShopScreen gunShop;

    public GameObject healBar;

    private Animator healBarAnim;

    public AudioClip buttonSound;

    /// <summary>
    /// healBarShowed makes ShowHealBar a toggle. rateUsBarShowed blocks the Pause key once the
    /// rating prompt is up; nothing here clears it, because both rating choices leave the scene.
    /// </summary>
    private bool healBarShowed;
    private bool rateUsBarShowed;

    public GameObject gameOverScreen;
    public GameObject gunShopScreen;
    public GameObject tutorialScreen;

    public bool pausedScreenActive; // --通过Pause button 进入pause菜单
    public bool healScreenActive; // --通过点十字键进入加血选项
    // Use this for initialization
    void Start () 
    {
        // All animators and components are cached before the panels are deactivated at the end of
        // Start.
        topAnim = inGameButtonsTop.GetComponent<Animator>();
        audioSource = gameObject.GetComponent<AudioSource>();
        bottomAnim = inGameButtonsBottom.GetComponent<Animator>();
        blackScreenAnim = blackScreen.GetComponent<Animator>();       
        pauseButtonsAnim = pauseButtons.GetComponent<Animator>();
        optionsBarAnim = optionsBar.GetComponent<Animator>();
        appeared = false;
       
        options = optionsBar.GetComponent<Options>();
        questionToMenuAnim = questionToMenu.GetComponent<Animator>();
        rateUsBarAnim = rateUsBar.GetComponent<Animator>();

        gunShop = FindObjectOfType<GunShopScreen>();

        healBarAnim = healBar.GetComponent<Animator>();

        pauseButtons.SetActive(false);
        optionsBar.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Keyboard and controller shortcuts are ignored while the game-over, tutorial or gun-shop
        // screen owns the input; Pause is also ignored while the rating prompt is up.
        if (Input.GetButtonDown("Heal") && gameOverScreen.GetComponent<GameOverScreen>().gameOverScreenActive == false 
            && tutorialScreen.GetComponent<Tutorial>().tutorialScreenActive == false && pausedScreenActive == false  
            && gunShop.gunShopBarShowed == false)
        {
            ShowHealBar();
        }

        if (Input.GetButtonDown("Pause") && gameOverScreen.GetComponent<GameOverScreen>().gameOverScreenActive == false 
            && tutorialScreen.GetComponent<Tutorial>().tutorialScreenActive == false && gunShop.gunShopBarShowed == false
            && healScreenActive == false && rateUsBarShowed == false)
        {
            // A time scale of zero serves as the paused state, so the same key both pauses and
            // resumes. The heal panel also sets time scale to 0, but the healScreenActive
            // condition keeps this branch from firing while it is open.
            if (Time.timeScale == 0)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }

        }	

	}
    //===============点击暂停游戏
    public void PauseGame()
    {
        Debug.Log("游戏暂停================");

        // An interstitial ad is requested with an empty callback. The pause steps below run
        // immediately and do not wait for the ad.
        AdsManagerInfo.Instance.AddInsertScreenAds(()=> {
        });

        pausedScreenActive = true;
        if (options != null)
        {
            options.buttonDescription.SetActive(false);
        }

        // Only the bottom HUD buttons are disabled. Turning off the Button component keeps them
        // visible while they slide away.
        Button[] buttons = inGameButtonsBottom.GetComponentsInChildren<Button>();//选项失效
        foreach (Button button in buttons)
        {
            button.enabled = false;
        }

        SoundManager.instance.RandomizeSfx(buttonSound);

        pauseButtons.SetActive(true);

        blackScreen.SetActive(true);

        Time.timeScale = 0;

        topAnim.Play("InGamBtnTopMoveUp");
        bottomAnim.Play("InGamBtnBottomMoveDown");
        blackScreenAnim.Play("FadeIn");
        pauseButtonsAnim.Play("PauseBtnMoveDown");
        // The heal bar is sent up as well, so no heal panel stays on screen under the pause menu.
        healBarAnim.Play("PauseBtnMoveUp");
    }

    public void ResumeGame()
    {

        Button[] bottomButtons = inGameButtonsBottom.GetComponentsInChildren<Button>();//选项的激活
        foreach (Button button in bottomButtons)
        {
            button.enabled = true;
        }

        SoundManager.instance.RandomizeSfx(buttonSound);
        // Time scale is restored before WaitToDeactivate starts, because its wait counts scaled
        // time and would never finish at zero.
        Time.timeScale = 1;
        
        inGameButtonsTop.SetActive(true);
        inGameButtonsBottom.SetActive(true);
         

        topAnim.Play("InGamBtnTopMoveDown");
        bottomAnim.Play("InGamBtnBottomMoveUp");
        blackScreenAnim.Play("FadeOut");

        appeared = false;

        StartCoroutine(WaitToDeactivate());

        if (options != null)
        {
            options.buttonDescription.SetActive(false);
        }

        pauseButtonsAnim.Play("PauseBtnMoveUp");
        pausedScreenActive = false;

    }

    private IEnumerator WaitToDeactivate()
    {
        // The 0.4-second delay lets the FadeOut clip play before the black screen object is turned
        // off.
        yield return new WaitForSeconds(.4f);
        blackScreen.SetActive(false); 
    }

    public void Options()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);

        optionsBar.SetActive(true);

        if (appeared == true)
        {
            // The pause options bar uses its own clip names, different from the main menu's
            // OptionsMenuAppear and OptionsMenuDisappear.
            optionsBarAnim.Play("OptionsDisappear");
            appeared = false;
        }
        else
        {
            optionsBarAnim.Play("OptionsAppear");      
            appeared = true;
        }   
    }

    public void MainMenu()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);

        // Opens a confirmation step: the question slides in and the pause buttons slide out.
        // NotToMenu swaps them back.
        questionToMenu.SetActive(true);

        questionToMenuAnim.Play("PauseBtnMoveDown");
        pauseButtonsAnim.Play("PauseBtnMoveUp");
    }
    public void YesToMenu() //回主菜单而不继续游戏
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
		
		// Points and settings are saved before the menu scene loads. Time scale is left as it is
		// here.
		GlobalControl.control.SavePointsAndGameSettings();

        SceneManager.LoadScene("MainMenu");  
                   
    }
    public void NotToMenu()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
     
        pauseButtons.SetActive(true);

        pauseButtonsAnim.Play("PauseBtnMoveDown");     
        questionToMenuAnim.Play("PauseBtnMoveUp");     
    }

    public void RateUsNow()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);

        rateUsBar.SetActive(true);
        // Time scale goes back to 1 so the three-second wait in WaitToLoad can advance.
        Time.timeScale = 1;

        rateUsBarAnim.Play("PauseBtnMoveUp");

        // The rateUsBarActivated preference is set only on this path; RateUsLater skips it and
        // otherwise does the same steps.
        PlayerPrefs.SetInt("rateUsBarActivated", 1);        
        GlobalControl.control.SavePointsAndGameSettings();

        StartCoroutine(WaitToLoad());

        // These LevelManager fields must be assigned, because they are used without null checks.
        // The loading screen covers the three seconds before the next scene loads.
        levelManager.blackScreen.Play("BlackScreenFadeIn");
        levelManager.topAnim.Play("InGamBtnTopMoveUp");
        levelManager.bottomAnim.Play("InGamBtnBottomMoveDown");
        levelManager.loadingScreen.SetActive(true);
        levelManager.joystick.GetComponent<Image>().enabled = false;
    }

    public void RateUsLater()
    {
        Time.timeScale = 1;
        SoundManager.instance.RandomizeSfx(buttonSound);
        rateUsBarAnim.Play("PauseBtnMoveUp");

        GlobalControl.control.SavePointsAndGameSettings();
        
        StartCoroutine(WaitToLoad());

        levelManager.blackScreen.Play("BlackScreenFadeIn");
        levelManager.topAnim.Play("InGamBtnTopMoveUp");
        levelManager.bottomAnim.Play("InGamBtnBottomMoveDown");
        levelManager.loadingScreen.SetActive(true);
        levelManager.joystick.GetComponent<Image>().enabled = false;
    }

    public void WatchAd()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);   

        // 如果角色还没死，就可以看广告加血
        if (GlobalControl.control.healthPoints>0)
        {
            // 听一个声音
            audioSource.clip = buySoundSuccess;
            if (audioSource != null)
            {
                audioSource.Play();
            }
            Debug.Log("看视频加血================");

            // Health is not changed here. It is added only in ShowRewardedAd when the ad callback
            // runs.
            AdsManagerInfo.Instance.PlayAdsVideo(() => {
                //看视频的回调
                ShowRewardedAd(); 
            });
           
        }
        else
        {
            // With no health left, the heal panel closes and the fail sound plays; no ad is
            // offered.
            GoBackFromHeal();
            audioSource.clip = buySoundFail;

            if (audioSource != null)
            {
                audioSource.Play();
            }
        }        
    }


    public void ShowRewardedAd()
    {// 比较角色加血点==角色最大血量-200
        // Adds 200 when more than 200 health is missing; otherwise fills to the maximum. Example
        // with max 1000: at 700 the gap of 300 gives 900; at 850 the gap of 150 gives 1000; a gap
        // of exactly 200 takes the fill branch and also reaches 1000.
        if (GlobalControl.control.maxHealthPoints - GlobalControl.control.healthPoints > 200)
        {
            GlobalControl.control.healthPoints += 200;
        }
        else
        {
            GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
        }
    }

    /// <summary>
    /// Plays only the click and the health bar hit animation; it does not change health.
    /// </summary>
    public void HealWithAd()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHitAnim");
    }

    public void GoBackFromHeal()//关闭
    {     
        // Reverses ShowHealBar: both the top and bottom HUD buttons are re-enabled, time resumes
        // and the panel slides away. It also runs when ShowHealBar is called a second time.
        healScreenActive = false;
        Button[] buttons = inGameButtonsTop.GetComponentsInChildren<Button>();
        foreach (Button button in buttons)
        {
            button.enabled = true;
        }
        Button[] bottomButtons = inGameButtonsBottom.GetComponentsInChildren<Button>();
        foreach (Button button in bottomButtons)
        {
            button.enabled = true;
        }

        SoundManager.instance.RandomizeSfx(buttonSound);
        Time.timeScale = 1;
      
        // bottomAnim sits on inGameButtonsBottom, so this re-activates the bottom HUD before it
        // slides back up.
        bottomAnim.gameObject.SetActive(true);   

        bottomAnim.Play("InGamBtnBottomMoveUp");
        blackScreenAnim.Play("FadeOut");      
        healBarAnim.Play("PauseBtnMoveUp");

        // options is used here without the null check the other methods have.
        options.buttonDescription.SetActive(false);
        levelManager.healthBar.GetComponent<Animator>().Play("HealthBarHitAnim");
        healBarShowed = false;
    }

    public void HealWithPoints()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);       

        if (GlobalControl.control.healthPoints > 0) // 血量大于0
        {
            // Exactly 200 points is enough and leaves 0 points after the purchase.
            if (GlobalControl.control.xPoints >= 200) // 积分大于200
            {
                audioSource.clip = buySoundSuccess;
                if (audioSource != null)
                {
                    audioSource.Play();
                }
                

                // The deduction and the heal use the same 200 cap rule as ShowRewardedAd; for
                // example, 500 points and a gap of 120 become 300 points and full health.
                HealWithAd();
                GlobalControl.control.xPoints -= 200;

                if ((GlobalControl.control.maxHealthPoints - GlobalControl.control.healthPoints) > 200)
                {
                    GlobalControl.control.healthPoints += 200;
                }               
                else
                {
                    GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
                }
            }
            else
            {
                if (options != null)
                {
                    options.buttonDescription.SetActive(true);
                    //------------没有积分提示换行
                    options.buttonDescription.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["no_points"].Replace("\\n", ("" + '\n'));
                }

                audioSource.clip = buySoundFail;

                if (audioSource != null)
                {
                    audioSource.Play();
                }
            }
        }
        else
        {
            audioSource.clip = buySoundFail;

            if (audioSource != null)
            {
                audioSource.Play();
            }
        }

        
    }

    public void ShowHealBar()
    {
        Debug.Log("显示可以加血的界面=================");
        // The first call opens the heal panel and the next call closes it, through GoBackFromHeal.
        if (!healBarShowed)
        {
            healScreenActive = true;
            Button[] buttons = inGameButtonsTop.GetComponentsInChildren<Button>();
            foreach (Button button in buttons)
            {
                button.enabled = false; // 禁用上面的按钮
            }
            Button[] bottomButtons = inGameButtonsBottom.GetComponentsInChildren<Button>();
            foreach (Button button in bottomButtons)
            {
                button.enabled = true; // 让下面点十字图标弹出的按钮激活
            }

            SoundManager.instance.RandomizeSfx(buttonSound);

            blackScreen.SetActive(true);

            Time.timeScale = 0;

            bottomAnim.Play("InGamBtnBottomMoveDown");
            blackScreenAnim.Play("FadeIn");

            healBar.SetActive(true);
            healBarAnim.Play("PauseBtnMoveDown");
            healBarShowed = true;
        }
        else
        {
            GoBackFromHeal();
        }

    }

    public void RateUsMenu()
    {
        // pausedScreenActive is set so the Heal key is ignored while the rating prompt is up, and
        // rateUsBarShowed below keeps the Pause key from closing it.
        pausedScreenActive = true;

        Button[] buttons = inGameButtonsBottom.GetComponentsInChildren<Button>();
        foreach (Button button in buttons)
        {
            button.enabled = false;
        }

        SoundManager.instance.RandomizeSfx(buttonSound);

        blackScreen.SetActive(true);

        Time.timeScale = 0;

        rateUsBar.SetActive(true);
        rateUsBarAnim.Play("PauseBtnMoveDown");
        rateUsBarShowed = true;

        topAnim.Play("InGamBtnTopMoveUp");
        bottomAnim.Play("InGamBtnBottomMoveDown");
        blackScreenAnim.Play("FadeIn");

    }

    IEnumerator WaitToLoad()
    {
        yield return new WaitForSeconds(3);
        // Loads the scene after the current one in build order, so a scene must exist at that
        // build index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
