/*
 * Runs the game-over flow and its menu actions. Update keeps the points and kill counters in sync
 * with GlobalControl. Once the player object is inactive, it starts a single delayed coroutine
 * that calls GameOver, which pauses time, disables the bottom in-game buttons and plays the
 * screen's animations. The buttons then restart from the saved level, reload the current scene
 * through a paid or ad-based revive, return to the main menu or quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScreen : MonoBehaviour
{
    [SerializeField]private GameObject blackScreen;
    private Animator blackScreenAnim;
    [SerializeField]private GameObject gameOverButtons;
    private Animator gameOverButtonsAnim;
    private PlayerController player;
    [SerializeField]private GameObject inGameButtonsTop;
    [SerializeField]private GameObject inGameButtonsBottom;
    private Animator topAnim;
    private Animator bottomAnim;
    public Font font;
    public Text pointsCount;
    public Text enemyCount;
    [SerializeField]private Animator reviveButton;
    public bool gameOverScreenActive;
    public AudioClip buySoundSuccess;
    public AudioClip buySoundDenied;
    private AudioSource audioSource;
    [SerializeField]private GameObject questionBar;
    private Animator questionBarAnim;
    private bool reloadStarted;

    private void Awake()
    {
        // The font is loaded in Awake, so both counters have it before any Start runs.
        font = Resources.Load<Font>("fonts/AilmentFont");
        pointsCount.font = font;
        enemyCount.font = font;
    }
    private void Start()
    {
        blackScreenAnim = blackScreen.GetComponent<Animator>();
        gameOverButtonsAnim = gameOverButtons.GetComponent<Animator>();
        player = FindObjectOfType<PlayerController>();
        topAnim = inGameButtonsTop.GetComponent<Animator>();
        bottomAnim = inGameButtonsBottom.GetComponent<Animator>();
        pointsCount.text = GlobalControl.control.xPoints.ToString();
        audioSource = gameObject.GetComponent<AudioSource>();
        questionBarAnim = questionBar.GetComponent<Animator>();
    }
    private void Update() 
    {
        // reloadStarted ensures the coroutine is started only once after the player is
        // deactivated.
        if(!player.gameObject.activeSelf && !reloadStarted)
        {
            reloadStarted = true;
            StartCoroutine(ReloadLevel()); 
        }
        pointsCount.text = GlobalControl.control.xPoints.ToString();
        enemyCount.text = GlobalControl.control.killedEnemies.ToString();
    }

    IEnumerator ReloadLevel()
    {
        // WaitForSeconds uses scaled time, so this 2 to 3 second delay elapses before GameOver
        // sets timeScale to 0.
        yield return new WaitForSeconds(Random.Range(2f,3f));
        GameOver();
    }

    public void GameOver() 
    {
        Debug.Log("游戏结束================");
        gameOverScreenActive = true;
        AdsManagerInfo.Instance.AddInsertScreenAds(() => { }); // 玩家死亡时添加一个插屏广告
        Button[] inGameButtons = inGameButtonsBottom.GetComponentsInChildren<Button>();
            foreach (Button inGameButton in inGameButtons) 
            {
                inGameButton.enabled = false;
            }
        audioSource.clip = buySoundDenied;
        audioSource.Play();
        GlobalControl.control.didDie = true;
        blackScreen.SetActive(true);
        // Pauses scaled-time gameplay; RestartLevel and both revive paths set timeScale back to 1
        // before loading a scene.
        Time.timeScale = 0;
        topAnim.Play("InGamBtnTopMoveUp");
        bottomAnim.Play("InGamBtnBottomMoveDown");
        blackScreenAnim.Play("FadeIn");
        gameOverButtonsAnim.Play("PauseBtnMoveDown");
    }
    public void MainMenu() 
    {
        Debug.Log("返回主界面================");
        GlobalControl.control.SavePointsAndGameSettings();
        SceneManager.LoadScene("MainMenu");
    }
    public void ExitGame()
    {
        Application.Quit();
    }
    public void RestartLevel() 
    {
        GlobalControl.control.SavePointsAndGameSettings();
        Time.timeScale = 1;
        // Player data and settings are reloaded from disk, so the restart goes to the savedLevel
        // stored in the player file.
        GlobalControl.control.Load();
        GlobalControl.control.LoadPointsAndGameSettings();
        SceneManager.LoadScene(GlobalControl.control.savedLevel);
        gameOverScreenActive = false;
    }

    public void Revive()
    {
        // A revive costs 200 points; with 199 or fewer, only the denied sound plays.
        if(GlobalControl.control.xPoints >= 200)
        {
            Time.timeScale = 1;
            GlobalControl.control.Load();
            // Settings are written before the 200 points are taken off, so the file keeps the
            // higher total until the next save.
            GlobalControl.control.SavePointsAndGameSettings();
            // LoadScene completes on a later frame, so the updates that follow still land in
            // GlobalControl, which survives the load.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            GlobalControl.control.xPoints = GlobalControl.control.xPoints - 200;
            GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
            GlobalControl.control.didDie = false;
            audioSource.clip = buySoundSuccess;
            audioSource.Play();
            for(int i = 0; i < GlobalControl.control.compHealthPoints.Length; i++) 
            {
                // Every companion's health is refilled to 1200 on revive.
                GlobalControl.control.compHealthPoints[i] = 1200;
            }
        }else
        {
            audioSource.clip = buySoundDenied;
            audioSource.Play();
        }
    }
    public void ReviveWithAd()
    {
        Time.timeScale = 1;
        GlobalControl.control.Load();
        GlobalControl.control.healthPoints = GlobalControl.control.maxHealthPoints;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        audioSource.clip = buySoundSuccess;
        if(audioSource != null)
        {
            audioSource.Play();
        }
        for(int i = 0; i < GlobalControl.control.compHealthPoints.Length; i++) 
        {
            GlobalControl.control.compHealthPoints[i] = 1200;
        }
    }
    public void WatchAd() 
    {   
        // The ad path goes straight to ShowRewardedAd, which plays the success sound and revives
        // without a points check.
        ShowRewardedAd();
    }
    public void ShowRewardedAd()
    {
        audioSource.clip = buySoundSuccess;
        audioSource.Play();
        ReviveWithAd();
    }
}
