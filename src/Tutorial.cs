/*
 * Shows the tutorial once in the scene with build index 2. After timeLeft seconds it slides the
 * top buttons away, hides the in-game controls, shows the tutorial buttons and panel, and freezes
 * time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour {

    public float timeLeft = 2f;

    public GameObject tutorialHolder;

    private bool tutorialPlayed;

    public GameObject pauseButton;
    public GameObject fireButton;
    public GameObject joystickButton;
    public GameObject shieldButton;
    public GameObject inventoryButton;
    public GameObject tutorialButtons;

    public Animator buttonsTop;

    public bool tutorialScreenActive;

	// Use this for initialization
	void Start () {
        // The panel starts hidden and appears only through startTutorial.
        tutorialHolder.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            // Counts scaled time, so the countdown does not advance while timeScale is 0; with 2
            // seconds it fires on the first frame after 2 seconds have passed.
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0 && tutorialPlayed == false)
            {
                startTutorial();
                // Without this flag the tutorial would restart every frame, because the timer
                // stays below zero.
                tutorialPlayed = true;
            }
        }

        
    }

    void startTutorial()
    {
        tutorialScreenActive = true;
        buttonsTop.Play("InGamBtnTopMoveUp");
        pauseButton.SetActive(false);
        fireButton.SetActive(false);
        joystickButton.SetActive(false);
        shieldButton.SetActive(false);
        inventoryButton.SetActive(false);
        tutorialButtons.SetActive(true);

        // Setting timeScale to 0 pauses scaled-time gameplay while the tutorial panel is shown.
        Time.timeScale = 0;
        tutorialHolder.SetActive(true);
    }
}
