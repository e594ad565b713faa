/*
 * Runs the main menu. On start it gives the difficulty preference a default if none is stored,
 * restarts the menu music, and slides in either the start bar or the continue bar, depending on
 * whether GlobalControl reports a first game. Each button handler swaps the visible panel by
 * playing move-up and move-down animator clips. The shared appeared flag tracks the options panel,
 * so opening the shop, the donate panel or the reset prompt can close it first. Starting a new
 * game over an existing save goes through a confirmation window. Yes clears the save and loads
 * Level0, and No brings back the continue bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject resetWindow;    
    private Animator resetWindowAnim;
    
    [SerializeField]
    private GameObject optionsBar;
    private Animator optionsBarAnim;
    
    /// <summary>
    /// True after the options bar last played its appear clip. It is flipped by Options() and
    /// forced back to false whenever another panel hides the bar.
    /// </summary>
    public bool appeared;

    public GameObject buttonsBarStart;
    public GameObject buttonsBarContinue;
    private Animator buttonsBarStartAnim;
    private Animator buttonsBarContinueAnim;
    private int startingHealthPoints;
    private int startingGun;
    public GameObject shopBar;
    
    //-----------------   商城系统
    private int yourPointsCount;//你拥有的积分
    public Text yourPointCountText;
    public GameObject donateBar;
    //----------------

    public AudioClip buttonSound;

    // Use this for initialization
    void Start () 
    {
        
        // 判断PlayerPrefs里是否有“difficulty”属性
        if (!PlayerPrefs.HasKey("difficulty"))
        {
            // Difficulty 2 is the same value SetGameNormal writes in Options, so a first launch
            // defaults to normal. Saving at once keeps the default even if no later save happens.
            PlayerPrefs.SetInt("difficulty", 2);
            PlayerPrefs.Save();
        }

        // Both bars start hidden. Only the one picked below is re-enabled, and its coroutine plays
        // the slide-in 0.25 seconds later.
        buttonsBarStart.SetActive(false);
        buttonsBarContinue.SetActive(false);

        //--------------------背景音乐---------
        SoundManager.instance.menuMusicSource.Stop();
        SoundManager.instance.menuMusicSource.clip = SoundManager.instance.menuMusicTrack;
        SoundManager.instance.menuMusicSource.Play();
        //--------------------------

        yourPointCountText.text = GlobalControl.control.xPoints.ToString();

        resetWindow.SetActive(false);

        // WaitForSeconds counts scaled time, so a zero time scale left over from a paused level
        // would keep the bar coroutines below from ever finishing.
        Time.timeScale = 1;

        // The animators are cached after the objects were deactivated; GetComponent still finds
        // components on inactive objects.
        optionsBarAnim = optionsBar.GetComponent<Animator>();
        buttonsBarStartAnim = buttonsBarStart.GetComponent<Animator>();
        buttonsBarContinueAnim = buttonsBarContinue.GetComponent<Animator>();
        resetWindowAnim = resetWindow.GetComponent<Animator>();

        // firstGameEver picks which bar the player sees. Shop and BackFromShop repeat the same
        // test so they move the bar that is actually showing.
        if (GlobalControl.control.firstGameEver==true )
        {
            buttonsBarStart.SetActive(true);
            StartCoroutine(WaitToShowStartBar());
        }
        else
        {
            buttonsBarContinue.SetActive(true);
            StartCoroutine(WaitToShowContinueBar());
        }
        

        appeared = false;
    }
	

	// Update is called once per frame
	void Update () 
    {
        // Read from GlobalControl every frame, so a change to xPoints made anywhere else shows
        // without any notification.
        yourPointCountText.text = GlobalControl.control.xPoints.ToString();//--------积分需要从全局控制实时获取      

    }


    // =================== 本类方法  =============================
    // 继续游戏
    public void ResumeGame()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);

        Time.timeScale = 1;

        // Both loads run before savedLevel is read, so the scene opened is the one stored in the
        // save.
        GlobalControl.control.Load();
        GlobalControl.control.LoadPointsAndGameSettings();

        SceneManager.LoadScene(GlobalControl.control.savedLevel);        
    }

    // 点击Option按钮，显示选项
    public void Options()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        // The bar is activated before either clip plays, because an Animator on an inactive object
        // does not run. The bar stays active after the disappear clip.
        optionsBar.SetActive(true);

        if (appeared)
        {
            optionsBarAnim.Play("OptionsMenuDisappear");
            appeared = false;
        }
        else
        {
            optionsBarAnim.Play("OptionsMenuAppear");
            appeared = true;
        }
    }
    
    // 退出游戏（未实现）
    public void ExitGame()
    {

    }
    
    // 开始新游戏-点击按钮
    public void StartNewGame()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);

        //-------------------重置成开始新游戏--------------------
        if (!GlobalControl.control.firstGameEver)
        {
            // With an existing save, nothing is reset here. The continue bar slides away and the
            // confirmation window slides in, and the choice is left to Yes or No.
            buttonsBarContinueAnim.Play("PauseBtnMoveUp");

            resetWindow.SetActive(true);
            resetWindowAnim.Play("PauseBtnMoveDown");

            if (appeared == true)
            {
                optionsBarAnim.Play("OptionsMenuDisappear");
                appeared = false;
            }

            Time.timeScale = 1;

        }
        else
        {
            Time.timeScale = 1;

            // LoadScene takes effect at the end of the frame, so the flag assignment after it
            // still runs in this scene.
            SceneManager.LoadScene("Level0");
            GlobalControl.control.firstGameEver = false;

        }
                
        //--------------------------------------------------------
               
    }

    // 开始新游戏/继续游戏 的询问是否的确认    /是
    public void Yes() 
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        StartCoroutine(YesPressed());
    }

    /// <summary>
    /// The half-second wait is in scaled time, which StartNewGame already set to 1. The save is
    /// cleared before Level0 loads, so the new game starts from reset values.
    /// </summary>
    private IEnumerator YesPressed() //---------------------
    {
        yield return new WaitForSeconds(.5f);


        GlobalControl.control.ResetSaved();

        Time.timeScale = 1;
        SceneManager.LoadScene("Level0");
        GlobalControl.control.firstGameEver = false;
    }

	// 开始新游戏/继续游戏 的询问是否的确认    /否
    public void No()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        Time.timeScale = 1;
        // No reverses what StartNewGame did: the window slides up and the continue bar is
        // re-enabled and slides back down.
        resetWindowAnim.Play("PauseBtnMoveUp");      

        buttonsBarContinue.SetActive(true);
        buttonsBarContinueAnim.Play("PauseBtnMoveDown");       
    }

    private IEnumerator WaitToShowStartBar() 
    {
        yield return new WaitForSeconds(.25f);
        buttonsBarStart.SetActive(true);
        buttonsBarStartAnim.Play("PauseBtnMoveDown");
    }

    private IEnumerator WaitToShowContinueBar()
    {
        yield return new WaitForSeconds(.25f);
        buttonsBarContinue.SetActive(true);
        buttonsBarContinueAnim.Play("PauseBtnMoveDown");
    }

    //-------------------------    进入商城
    public void Shop()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        Debug.Log("打开商店================");
        shopBar.SetActive(true);
        // Reaches the description text through the Options component on the options bar, so that
        // object must carry Options.
        optionsBar.GetComponent<Options>().buttonDescription.SetActive(false);
        if (!GlobalControl.control.firstGameEver)
        {
            buttonsBarContinue.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }
        else
        {
            buttonsBarStart.GetComponent<Animator>().Play("PauseBtnMoveUp");

        }

        // Once the shop bar slides down, an open options bar is closed so the two do not overlap.
        if (shopBar != null)
        {
            shopBar.GetComponent<Animator>().Play("PauseBtnMoveDown");

            if (appeared == true)
            {
                optionsBarAnim.Play("OptionsMenuDisappear");
                appeared = false;
            }

        }

    }
    //-----------------------   返回菜单
    public void BackFromShop()
    {
        // The start or continue bar is re-enabled before its clip plays, so it can slide back in.
        SoundManager.instance.RandomizeSfx(buttonSound);
        if (!GlobalControl.control.firstGameEver)
        {
            buttonsBarContinue.SetActive(true);
            buttonsBarContinue.GetComponent<Animator>().Play("PauseBtnMoveDown");
           
        }
        else
        {
            buttonsBarStart.SetActive(true);
            buttonsBarStart.GetComponent<Animator>().Play("PauseBtnMoveDown");

        }

        if (shopBar != null)
        {
            shopBar.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }

    }


    /// <summary>
    /// Swaps the shop panel for the donate panel and closes the options bar if it is open.
    /// </summary>
    public void DonateMenu()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        donateBar.SetActive(true);
        optionsBar.GetComponent<Options>().buttonDescription.SetActive(false);
        shopBar.GetComponent<Animator>().Play("PauseBtnMoveUp");

        if (donateBar != null)
        {
            donateBar.GetComponent<Animator>().Play("PauseBtnMoveDown");
           
            if (appeared == true)
            {
                optionsBarAnim.Play("OptionsMenuDisappear");
                appeared = false;
            }
        }
    }

    /// <summary>
    /// Reverses DonateMenu: the donate panel slides up and the shop bar is re-enabled and slides
    /// down.
    /// </summary>
    public void BackToShop()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        optionsBar.GetComponent<Options>().buttonDescription.SetActive(false);

        if (donateBar != null)
        {
            donateBar.GetComponent<Animator>().Play("PauseBtnMoveUp");
        }

        if (shopBar != null)
        {
            shopBar.SetActive(true);
            shopBar.GetComponent<Animator>().Play("PauseBtnMoveDown");
           
        }
    }
}
