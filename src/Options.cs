/*
 * Handles the settings panel buttons. Each toggle flips a pair of values in GlobalControl (quality
 * level with its optimized flag, sound volume with soundsOff, music with musicOff, and the
 * fixed-joystick flag), plays a click sound, and shows or hides the shared buttonDescription text.
 * The graphics, sound and music icons are not set by the toggles; Update re-derives them every
 * frame from GlobalControl. The joystick icon is swapped directly in LockJoystick. Difficulty goes
 * straight to PlayerPrefs as 1, 2 or 3. MenuScreen and PauseScreen reach buttonDescription through
 * this component to hide it.
 */
using UnityEngine;
using UnityEngine.UI;


public class Options : MonoBehaviour
{
    public Font font;

    [SerializeField]
    private GameObject graphicsButton;

    [SerializeField]
    private GameObject soundButton;

    [SerializeField]
    private GameObject musicButton;

    [SerializeField]
    private Sprite optimizedGraphics;

    [SerializeField]
    private Sprite highGraphics;

    [SerializeField]
    private Sprite hardCoreOn;

    [SerializeField]
    private Sprite hardCoreOff;

    private LevelManager levelManager;


    [SerializeField]
    private Sprite musicOn;

    [SerializeField]
    private Sprite musicOff;

    [SerializeField]
    private Sprite soundOn;

    [SerializeField]
    private Sprite soundOff;

    [SerializeField]
    public GameObject buttonDescription;

    [SerializeField]
    private GameObject lockJoystickButton;

    [SerializeField]
    private Sprite lockedJoystick;

    [SerializeField]
    private Sprite relievedJoystick;

    //---------------------------按钮按压音效
    public AudioClip buttonSound;
    //------------------------------------

    private void Awake()
    {
        // Awake runs before any Start, so the font is in place before Start hides the text and
        // before other scripts can show it.
        font = Resources.Load<Font>("fonts/AilmentFont");

        buttonDescription.GetComponent<Text>().font = font;
    }

    void Start () 
    {
        buttonDescription.SetActive(false);
	}

    public void OptimizeGraphics() // 关于图像定制的方法
    {
        SoundManager.instance.RandomizeSfx(buttonSound);

        // qualityLevel 1 means optimized and 0 means high. Update maps 1 to the optimized icon and
        // any other value to the high icon.
        if (!GlobalControl.control.graphicsOptimized)
        {
            GlobalControl.control.qualityLevel = 1;
            GlobalControl.control.graphicsOptimized = true;           

            buttonDescription.GetComponent<Text>().text = "较低的图形设置";            
            buttonDescription.SetActive(true);
        }
        else
        {
            GlobalControl.control.qualityLevel = 0;
            GlobalControl.control.graphicsOptimized = false;

           buttonDescription.GetComponent<Text>().text = "较高的图形设置";            
            buttonDescription.SetActive(true);
        }
    }

    /// <summary>
    /// Only plays the click and hides the description text; no setting changes here.
    /// </summary>
    public void HardcoreON()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        buttonDescription.SetActive(false);
    }

    public void Languages()
    {

        SoundManager.instance.RandomizeSfx(buttonSound);                   
        buttonDescription.SetActive(false);
    }

    public void BackToMenu()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        buttonDescription.SetActive(false);
    }

    public void SwichOffSounds() {
        SoundManager.instance.RandomizeSfx(buttonSound);

        // sounds is used as an on/off volume of exactly 0 or 1. Update tests for exactly 0.0f,
        // which this toggle writes.
        if (!GlobalControl.control.soundsOff)
        {           

            GlobalControl.control.sounds = 0.0f;
            GlobalControl.control.soundsOff = true;
        }
        else
        {
            
            GlobalControl.control.sounds = 1.0f;
            GlobalControl.control.soundsOff = false;
        }

        buttonDescription.SetActive(false);
    }

    public void SwichOffMusic()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);

        // music and musicOff are kept as opposite values. Update reads only musicOff to choose the
        // icon.
        if (!GlobalControl.control.musicOff)
        {

            GlobalControl.control.music = false;            
            GlobalControl.control.musicOff = true;
        }
        else
        {

            GlobalControl.control.music = true;
            GlobalControl.control.musicOff = false;
        }

        buttonDescription.SetActive(false);
    }

    public void LockJoystick()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);

        if (!GlobalControl.control.joystickStaysInFixedPosition)
        {
            GlobalControl.control.joystickStaysInFixedPosition = true;

            //----如果遥感改成固定，弹框会提示
            buttonDescription.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["joystickPined"].Replace("\\n", ("" + '\n'));// 静止在一个地方

            // The text set above comes from the current language table. Replace turns each
            // two-character backslash-n sequence into a real line break so the message wraps.
            buttonDescription.SetActive(true);

            // The null check lets this panel work without a joystick lock button assigned; the
            // flag and the text still change.
            if (lockJoystickButton != null)
            {
                lockJoystickButton.GetComponent<Image>().sprite = lockedJoystick;// 改变下按钮图标
            }
        }
        else
        {
            GlobalControl.control.joystickStaysInFixedPosition = false;

            buttonDescription.GetComponent<Text>().text = Localization.Locale.CurrentLanguageStrings["joystickUnpined"].Replace("\\n", ("" + '\n'));// 最初的位置

            buttonDescription.SetActive(true);

            if (lockJoystickButton != null)
            {
                lockJoystickButton.GetComponent<Image>().sprite = relievedJoystick;// 改变下按钮图标
            }
        }
        
    }

    // 游戏难度
    public void SetGameEasy()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        // Difficulty is stored as 1 easy, 2 normal, 3 hardcore. Save writes it to disk at once,
        // and MenuScreen seeds 2 when the key is missing.
        PlayerPrefs.SetInt("difficulty", 1);

        PlayerPrefs.Save();
    }
    public void SetGameNormal()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        PlayerPrefs.SetInt("difficulty", 2);

        PlayerPrefs.Save();
    }
    public void SetGameHardcore()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        PlayerPrefs.SetInt("difficulty", 3);

        PlayerPrefs.Save();
    }




	// 更新选项上的图片
    void Update()
    {
        // Re-derived every frame, so the icons follow GlobalControl even when its values are
        // changed by code other than these buttons.
        if (GlobalControl.control.qualityLevel == 1)
        {
            graphicsButton.GetComponent<Image>().sprite = optimizedGraphics;
        }   
        else
        {
            graphicsButton.GetComponent<Image>().sprite = highGraphics;
        }

        

        if (GlobalControl.control.sounds == 0.0f)
        {
            soundButton.GetComponent<Image>().sprite = soundOff;
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = soundOn;
        }


        if (GlobalControl.control.musicOff)
        {
            musicButton.GetComponent<Image>().sprite = musicOff;
        }
        else
        {
            musicButton.GetComponent<Image>().sprite = musicOn;
        }
    }
}
