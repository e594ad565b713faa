/*
 * Sets up a level scene and keeps its HUD in step with the shared game state. Start saves the
 * current scene as the resume point and fixes the frame rate. It then moves the player to the
 * start marker, re-rolls non-boss enemy health from the build index and the stored difficulty, and
 * turns on each companion flagged as available. Every frame, Update reads GlobalControl.control to
 * refresh points, health, the shield button and the gun shop. It also closes or reopens the
 * minimap depending on whether the player's or a companion's attack controller reports an enemy
 * nearby. The public methods are entry points that add points, kills, companions or the shield.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
	[SerializeField]
	public Animator topAnim;

	[SerializeField]
	public Animator bottomAnim;

	public Text pointsText;

	public GameObject loadingScreen;

	[SerializeField]
	private GameObject levelStartPoint;

	private PlayerController player;

	[SerializeField]
	private GameObject levelName;

	public Animator gunDescriptionPanelAnim;

	public Text healthText;

	public GameObject canvas;

	[SerializeField]
	private Animator minimap;

	private AttackController attackController;

	private CompanionAttackController companionAttackController;

	[SerializeField]
	private Animator gunShopAnim;

	public GameObject[] companions;

	[HideInInspector]
	public int whichCompanion;

	[SerializeField]
	public GameObject joystick;

	[SerializeField]
	private GameObject resume;

	public Animator blackScreen;

	public GameObject shield;

	/// <summary>
	/// Start overwrites this with the active scene's build index before LevelSetup reads it.
	/// </summary>
	public int sceneID;

	/// <summary>
	/// Set once the gun-shop sound has played; nothing here resets it, so the sound plays at most
	/// once per load of this component.
	/// </summary>
	private bool played;

	public AudioClip gunShopSound;

	public AudioClip shieldOnSound;

	/// <summary>
	/// Captured once in Start, so LevelSetup's health rolls only reach enemies that exist at that
	/// moment.
	/// </summary>
	private Enemy[] enemies;

	public AudioClip shieldIsActiveAlready;

	public GameObject gunInventoryButton;

	public GameObject textSkipButton;

	private PlayerText playerText;

	/// <summary>
	/// Starts empty so the loops in Update and SkipPlayerText have an array to walk before Start
	/// fills it.
	/// </summary>
	private CompanionText[] companionTexts = new CompanionText[0];

	public GameObject healthBar;

	private string myString;

	private void Awake()
	{
		// Runs before any Start method, so the canvas is already active when Start runs; Start
		// activates it again.
		this.canvas.SetActive(true);
	}

	private void Start()
	{
		// Defaults the flag to 1 on every level; LevelSetup runs later in Start and clears it for
		// build index 5.
		PlayerPrefs.SetInt("rateUsBarActivated", 1);
		PlayerPrefs.Save();
		// The static flag limits this language load to once per app run, not once per level load.
		if (!Locale.currentLanguageHasBeenSet)
		{
			Locale.currentLanguageHasBeenSet = true;
			LocalizeBase.SetCurrentLanguage(Locale.PlayerLanguage);
		}
		this.textSkipButton.SetActive(false);
		GlobalControl.control.savedLevel = SceneManager.GetActiveScene().name;
		GlobalControl.control.Save();
		GlobalControl.control.SavePointsAndGameSettings();
		// The shared source switches to the ambient clip only if menu music is still playing; a
		// silent source stays silent.
		if (SoundManager.instance.menuMusicSource.isPlaying)
		{
			SoundManager.instance.menuMusicSource.Stop();
			SoundManager.instance.menuMusicSource.clip = SoundManager.instance.ambientSound;
			SoundManager.instance.menuMusicSource.Play();
		}
		// vSync is turned off because Unity ignores targetFrameRate while vSyncCount is above 0;
		// Update keeps re-applying the targetFrameRate field.
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;
		this.blackScreen.Play("BlackScrFadeOut");
		this.canvas.SetActive(true);
		StartCoroutine(this.WaitToActivate());
		// Takes the first PlayerController found; the positioning, text lookup and
		// attack-controller lookup after this all depend on it.
		this.player = UnityEngine.Object.FindObjectOfType<PlayerController>();
		this.player.transform.position = this.levelStartPoint.transform.position;
		this.levelName.gameObject.SetActive(true);
		// The level name stays visible for 7 seconds before WaitToDeactivate hides it.
		StartCoroutine(this.WaitToDeactivate());
		this.playerText = this.player.GetComponentInChildren<PlayerText>();
		// Must be set, like the enemies below, before LevelSetup switches on it.
		this.sceneID = SceneManager.GetActiveScene().buildIndex;
		this.attackController = this.player.GetComponentInChildren<AttackController>();
		this.enemies = UnityEngine.Object.FindObjectsOfType<Enemy>();
		// Update falls back to the player's controller alone when this is null.
		this.companionAttackController = UnityEngine.Object.FindObjectOfType<CompanionAttackController>();
		this.AcivateCompanions(this.whichCompanion);
		this.resume.SetActive(false);
		this.LevelSetup();
		this.loadingScreen.SetActive(false);
		this.joystick.GetComponent<Image>().enabled = true;
		for (int i = 0; i < this.companions.Length; i++)
		{
			this.companionTexts = UnityEngine.Object.FindObjectsOfType<CompanionText>();
		}
	}

	/// <summary>
	/// Build indices 2 to 18 each set a localized title from key levelnameN, where N is one less
	/// than the index, turning literal backslash-n sequences into line breaks. They also re-roll
	/// health for every enemy without a Boss component. Integer Random.Range excludes its upper
	/// bound. Difficulty 1 subtracts a per-level amount and difficulty 3 adds 10, while 2 or any
	/// other value keeps the roll. Any other index leaves the title and enemy health as placed in
	/// the scene.
	/// </summary>
	public void LevelSetup()
	{
		switch (this.sceneID)
		{
		case 2:
		{
			Debug.Log("第二关");
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname1"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					// Range(12, 13) can only return 12, so difficulty 1 gives 7 and difficulty 3
					// gives 22.
					enemy.healthPoints = UnityEngine.Random.Range(12, 13);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 5;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						// Difficulty 2 keeps the rolled value; every case below follows the same
						// pattern.
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			Debug.Log("第二关2222222");
			break;
		}
		case 3:
		{
			Debug.Log("第3关");
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname2"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(13, 15);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 6;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			Debug.Log("第3关22222222");
			break;
		}
		case 4:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname3"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(15, 20);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 6;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 5:
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname4"].Replace("\\n", "\n");
			// Clears the flag Start set a moment earlier; the next level's Start sets it back to
			// 1.
			PlayerPrefs.SetInt("rateUsBarActivated", 0);
			PlayerPrefs.Save();
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(17, 25);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 7;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		case 6:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname5"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(19, 30);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 8;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 7:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname6"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(22, 33);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 9;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 8:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname7"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(25, 37);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 10;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 9:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname8"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					// Rolls 30 to 41. A roll of 35 becomes 25 on difficulty 1 and 45 on difficulty
					// 3.
					enemy.healthPoints = UnityEngine.Random.Range(30, 42);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 10;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 10:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname9"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(35, 46);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 10;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 11:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname10"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(37, 52);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 10;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 12:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname11"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(38, 57);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 10;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 13:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname12"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(43, 62);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 10;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 14:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname13"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(50, 65);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 10;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 15:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname14"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(55, 70);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 11;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 16:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname15"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(60, 75);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 11;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 17:
		{
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname16"].Replace("\\n", "\n");
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					enemy.healthPoints = UnityEngine.Random.Range(65, 80);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 13;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
		case 18:
			this.levelName.GetComponent<Text>().text = Locale.CurrentLanguageStrings["levelname17"].Replace("\\n", "\n");
			PlayerPrefs.SetInt("rateUsBarActivated", 1);
			PlayerPrefs.Save();
			foreach (Enemy enemy in this.enemies)
			{
				if (enemy.GetComponent<Boss>() == null)
				{
					// The widest roll, 70 to 89; difficulty 1 gives 55 to 74 and difficulty 3
					// gives 80 to 99.
					enemy.healthPoints = UnityEngine.Random.Range(70, 90);
					if (PlayerPrefs.GetInt("difficulty") == 1)
					{
						enemy.healthPoints -= 15;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 2)
					{
						enemy.healthPoints = enemy.healthPoints;
					}
					else if (PlayerPrefs.GetInt("difficulty") == 3)
					{
						enemy.healthPoints += 10;
					}
				}
			}
			break;
		}
	}

	public void AcivateCompanions(int whichCompanion)
	{
		// Activates the companion at each index whose global flag is set, so several can be active
		// at once; the companions array must be at least as long as the flag array. The parameter
		// is reused as the loop's current index.
		for (int i = 0; i < GlobalControl.control.companionsAvailable.Length; i++)
		{
			if (GlobalControl.control.companionsAvailable[i])
			{
				whichCompanion = i;
				this.companions[whichCompanion].SetActive(true);
			}
		}
	}

	public void SetCompanion(int whichCompanion)
	{
		// Only sets the stored flag; the companion appears when AcivateCompanions next runs, which
		// Start does on each level load.
		GlobalControl.control.companionsAvailable[whichCompanion] = true;
	}

	public void DeleteCompanion(int whichCompanion)
	{
		// Clears the flag but leaves a companion already active in this scene as it is.
		GlobalControl.control.companionsAvailable[whichCompanion] = false;
	}

	public void AcivateShield()
	{
		Debug.Log("这里是护盾呀");
		// The ad call runs on every press, before the check, whether or not the shield then turns
		// on.
		AdsManagerInfo.Instance.AddInsertScreenAds(delegate
		{
		});
		if (GlobalControl.control.playerInvincibleOn == false)
		{
			SoundManager.instance.RandomizeSfx(new AudioClip[]
			{
				this.shieldOnSound
			});
			GlobalControl.control.playerInvincibleOn = true;
			// Clearing shieldButtonOn makes Update disable the shield button and ignore the Shield
			// input until it is set again.
			GlobalControl.control.shieldButtonOn = false;
		}
		else
		{
			// Already invincible: only the feedback clip plays and no state changes.
			SoundManager.instance.RandomizeSfx(new AudioClip[]
			{
				this.shieldIsActiveAlready
			});
		}
	}

	private IEnumerator WaitToActivate()
	{
		// WaitForSeconds uses scaled time, so the slide-in is held back while the time scale is 0.
		yield return new WaitForSeconds(0.7f);
		this.topAnim.Play("InGamBtnTopMoveDown");
		this.bottomAnim.Play("InGamBtnBottomMoveUp");
		yield break;
	}

	public void AddPoints(int pointsToAdd)
	{
		GlobalControl.control.xPoints += pointsToAdd;
		// Update also rewrites this text every frame.
		this.pointsText.text = GlobalControl.control.xPoints.ToString();
	}

	public void AddDeadBody(int killedEnemyToAdd)
	{
		// Only adds to the global counter; no UI changes here.
		GlobalControl.control.killedEnemies += killedEnemyToAdd;
	}

	private IEnumerator WaitToDeactivate()
	{
		yield return new WaitForSeconds(7f);
		this.levelName.gameObject.SetActive(false);
		yield break;
	}

	private void Update()
	{
		// The Shield input works only while shieldButtonOn is set, the same flag that controls the
		// button's interactable state further down.
		if (Input.GetButtonDown("Shield") && GlobalControl.control.shieldButtonOn)
		{
			this.AcivateShield();
		}
		// While the player's or any companion's speech text is enabled, the skip button is shown
		// at the screen position of the speaker's first child. If several are enabled, the last
		// one checked sets the position. Only SkipPlayerText hides the button again.
		if (this.playerText.textComponent.enabled)
		{
			this.textSkipButton.SetActive(true);
			this.textSkipButton.transform.position = Camera.main.WorldToScreenPoint(this.playerText.transform.GetChild(0).transform.position);
		}
		foreach (CompanionText companionText in this.companionTexts)
		{
			// Companion texts may have been destroyed since Start; Unity's overloaded != treats
			// them as null.
			if (companionText != null)
			{
				if (companionText.textComponent.enabled)
				{
					this.textSkipButton.SetActive(true);
					this.textSkipButton.transform.position = Camera.main.WorldToScreenPoint(companionText.transform.GetChild(0).transform.position);
				}
			}
		}
		if (GlobalControl.control.shieldButtonOn)
		{
			this.shield.GetComponent<Button>().interactable = true;
		}
		else
		{
			this.shield.GetComponent<Button>().interactable = false;
		}
		// Restores this component's rate whenever Application.targetFrameRate has been changed
		// elsewhere.
		if (this.targetFrameRate != Application.targetFrameRate)
		{
			Application.targetFrameRate = this.targetFrameRate;
		}
		// The gun shop object follows weaponryOn every frame; its sound plays only the first time.
		if (GlobalControl.control.weaponryOn)
		{
			this.gunShopAnim.gameObject.SetActive(true);
			if (!this.played)
			{
				SoundManager.instance.RandomizeSfx(new AudioClip[]
				{
					this.gunShopSound
				});
				this.played = true;
			}
		}
		else
		{
			this.gunShopAnim.gameObject.SetActive(false);
		}
		this.pointsText.text = GlobalControl.control.xPoints.ToString();
		this.healthText.text = GlobalControl.control.healthPoints.ToString() + "/" + GlobalControl.control.maxHealthPoints.ToString();
		// Health below 40 turns the text red, so 39 shows red while 40 shows the fixed tint.
		if (GlobalControl.control.healthPoints < 40)
		{
			this.healthText.color = Color.red;
		}
		else
		{
			this.healthText.color = new Color32(191, 214, 110, 213);
		}
		// When a companion controller exists, the minimap closes and the gun-shop button hides if
		// the player's controller, or an active companion's, reports an enemy.
		if (this.companionAttackController != null)
		{
			if (this.attackController.IsEnemyAround || (this.companionAttackController.gameObject.activeSelf && this.companionAttackController.IsEnemyAround))
			{
				this.minimap.Play("MinimapClose");
				if (!GlobalControl.control.weaponryOn)
				{
					this.gunShopAnim.Play("GunShopButtonHide");
				}
			}
			else if (!this.attackController.IsEnemyAround || (this.companionAttackController.gameObject.activeSelf && !this.companionAttackController.IsEnemyAround))
			{
				if (this.minimap.gameObject.activeSelf)
				{
					this.minimap.Play("MinimapPopUp");
				}
				if (GlobalControl.control.weaponryOn)
				{
					this.gunShopAnim.Play("GunShopButtonShow");
				}
			}
		}
		else if (this.attackController.IsEnemyAround)
		{
			this.minimap.Play("MinimapClose");
			if (this.gunShopAnim.gameObject.activeSelf)
			{
				this.gunShopAnim.Play("GunShopButtonHide");
			}
		}
		else
		{
			this.minimap.Play("MinimapPopUp");
			if (this.gunShopAnim.gameObject.activeSelf)
			{
				this.gunShopAnim.Play("GunShopButtonShow");
			}
		}
	}

	public void SkipPlayerText()
	{
		// Companion texts are hidden only when a player text exists. The button is hidden either
		// way, but Update shows it again next frame if any text is still enabled.
		if (this.playerText != null)
		{
			this.playerText.playerFinishedTalking = true;
			if (this.playerText.textComponent.enabled)
			{
				this.playerText.textComponent.enabled = false;
			}
			foreach (CompanionText companionText in this.companionTexts)
			{
				if (companionText != null)
				{
					if (companionText.textComponent.enabled)
					{
						companionText.textComponent.enabled = false;
					}
				}
			}
		}
		this.textSkipButton.SetActive(false);
	}

	public void Resume()
	{
		// Restores normal time speed so scaled-time waits run again, slides the button bars back
		// and places the joystick at a fixed anchored position.
		Time.timeScale = 1f;
		this.topAnim.Play("InGamBtnTopMoveDown");
		this.bottomAnim.Play("InGamBtnBottomMoveUp");
		this.joystick.GetComponent<Image>().enabled = true;
		this.joystick.GetComponent<RectTransform>().anchoredPosition = new Vector3(176f, 140f, 0f);
		this.resume.SetActive(false);
	}

	/// <summary>
	/// Update enforces this rate, so an inspector value other than 30 replaces the rate Start sets.
	/// </summary>
	public int targetFrameRate = 30;
}
