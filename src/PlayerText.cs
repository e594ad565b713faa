/*
 * Shows one line of speech at a time on a TextMesh above the player, hides it after a timeout and
 * chooses which pool of localized lines to draw from. Update runs a small state machine over the
 * casualPhrase, battlePhrase, gunPhrase and scriptPhrase flags, swapping repeating invokes between
 * calm talk (GeneratePhrase or TalkWhenUnhealthy) and combat talk (GenerateBattlePhrase) as
 * AttackController.IsEnemyAround changes. Every line is shown through speakOnEvent, which resets
 * the shared time counter that Update compares with displaySeconds to hide the text. Trigger
 * contacts add gun remarks and numbered story lines, and the story lines also set the public
 * dialog value and hold scriptPhrase so routine talk stays quiet. When PlayerController raises
 * finalMonolog, a chain of seven coroutines plays four closing lines, fades to black, plays a
 * sound, calls GlobalControl's ResetSaved and loads the Credits scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Needs a MeshRenderer and a TextMesh on its own GameObject, a PlayerController on that GameObject
/// or one of its parents, an AttackController somewhere under that player and a LevelManager in the
/// scene. All lookups happen in Start, and the TextMesh is fetched again with GetComponent on every
/// use.
/// </summary>
public class PlayerText : MonoBehaviour
{
    private int phraseNumber;
    /// <summary>
    /// Public, but Start overwrites any value set in the Inspector with the MeshRenderer on this
    /// GameObject. Toggling its enabled flag is the only way a line is shown or hidden; the
    /// TextMesh text itself is never cleared, so the last line stays in the mesh while hidden.
    /// </summary>
    public MeshRenderer textComponent;
    /// <summary>
    /// Also overwritten in Start, with the first AttackController found under the player. Its
    /// IsEnemyAround flag decides between calm and combat talk in Update and is rechecked inside
    /// GeneratePhrase and GenerateBattlePhrase.
    /// </summary>
    public AttackController attackController;
    /// <summary>
    /// True while the combat invoke is the active schedule. Update sets it when it switches to
    /// combat talk and clears it when it switches back to calm talk, and every step of the final
    /// chain up to the fourth line clears it.
    /// </summary>
    private bool battlePhrase;
    /// <summary>
    /// True while a calm invoke (GeneratePhrase or TalkWhenUnhealthy) is the active schedule.
    /// Because Update only reschedules while this is false, the health check that picks the calm
    /// pool is made once per switch to calm, not every frame.
    /// </summary>
    private bool casualPhrase;
    /// <summary>
    /// Set when a collider tagged Gun enters the trigger and cleared by Update once the remark has
    /// been up for 7 s. While it is set, Update neither schedules calm talk nor switches to combat
    /// talk, so the current schedule is left running.
    /// </summary>
    private bool gunPhrase;
    /// <summary>
    /// True while a story line owns the text. It raises the display time from 7 to 11 s, makes
    /// every routine phrase method and the gun remark return without speaking, and blocks both
    /// scheduling branches in Update. Update clears it when the timer reaches the limit.
    /// </summary>
    [HideInInspector] public bool scriptPhrase;
    /// <summary>
    /// Found on this object or a parent in Start. Supplies isDead, finalMonolog and speechSound to
    /// this class, and its Rigidbody2D is frozen when the final sequence starts.
    /// </summary>
    private PlayerController player;
    /// <summary>
    /// Starts at 0 in Start and is set to values from 1 to 16 by some story trigger numbers in
    /// OnTriggerEnter2D; nothing in this class reads it.
    /// </summary>
    [HideInInspector] public int dialog;
    /// <summary>
    /// Seconds since the last speakOnEvent call, added from Time.deltaTime every frame and never
    /// capped. Once it passes displaySeconds, the hide step in Update runs again on every frame
    /// until the next line resets it to zero.
    /// </summary>
    private float time;
    /// <summary>
    /// Update recomputes this every frame from scriptPhrase (11 or 7), so the value assigned in
    /// Start is overwritten before it is ever compared with time.
    /// </summary>
    private int displaySeconds;
    /// <summary>
    /// Found with FindObjectOfType in Start. Only the final sequence uses it, for its top and
    /// bottom animators, joystick and black screen animator.
    /// </summary>
    private LevelManager levelManager;
    /// <summary>
    /// Played once by FinalMonologPT6 through SoundManager.RandomizeSfx, 62 s after the final
    /// sequence begins.
    /// </summary>
    public AudioClip finalShot;
    /// <summary>
    /// False from each speakOnEvent call until that line's display time has passed, then true. It
    /// also stays false for the first 7 s after the scene starts, before anything has been said,
    /// because time starts at 0.
    /// </summary>
    public bool playerFinishedTalking;
    public string myString;
    /// <summary>
    /// Set once the final sequence starts and never cleared in this class. It stops the calm branch
    /// of Update from scheduling any more idle talk.
    /// </summary>
    private bool final;


/// <summary>
/// Wires up every collaborator. The order matters: attackController is searched for under player,
/// so player has to be found first. If no PlayerController is on this object or a parent, player is
/// null, the AttackController lookup throws a NullReferenceException and the assignments after it
/// are skipped.
/// </summary>
void Start()
    {
        textComponent = GetComponent<MeshRenderer>();
        // Hidden until the first speakOnEvent call.
        textComponent.enabled = false;
        player = GetComponentInParent<PlayerController>();
        levelManager = FindObjectOfType<LevelManager>();
        attackController = player.GetComponentInChildren<AttackController>();
        // Reset so no story dialog value carries over from a previous scene.
        dialog = 0;
        displaySeconds = 7;
    }

    /// <summary>
    /// Runs in three stages each frame: the display timer, then the choice of speech schedule, then
    /// the check for the final sequence. A line hidden by the first stage can let the second stage
    /// reschedule in the same frame.
    /// </summary>
    void Update()
    {
        // The counter restarts only inside speakOnEvent; nothing else sets it back to zero.
        time = time + Time.deltaTime;

        // Story lines get 11 s on screen and everything else 7 s. Because the limit is chosen each
        // frame, it follows scriptPhrase as it stands now, not as it stood when the line appeared.
        if(scriptPhrase)
        {
            displaySeconds = 11;
        } else
        {
            displaySeconds = 7;
        }

        // Example: a story line shown when time is reset to 0 stays up until time reaches 11; a
        // gun remark stays until it reaches 7. From then on this branch runs every frame, keeping
        // the renderer off and both holds released.
        if (time >= displaySeconds)
        {
            playerFinishedTalking = true;
            textComponent.enabled = false;
            // Releasing the story and gun holds here is what lets the scheduling stage below run
            // again.
            scriptPhrase = false;
            gunPhrase = false;
        }

        // Calm branch, taken when no enemy is around and the final sequence has not started.
        // Because it sets casualPhrase, it does its work once per switch to calm rather than every
        // frame.
        if (attackController.IsEnemyAround == false && final == false)
        {
            // Waits for any gun or story line to time out before replacing the schedule, so the
            // switch happens in the frame that line is hidden.
            if (!casualPhrase && !scriptPhrase && !gunPhrase)
            {
                // CancelInvoke without arguments cancels every Invoke pending on this component,
                // which removes the combat schedule and any earlier calm schedule.
                CancelInvoke();
                // Health chooses the calm pool only at the moment of scheduling. Example: with
                // healthPoints at 49 the hurt lines keep repeating until the next calm switch,
                // even if the player heals to full meanwhile; at exactly 50 the ordinary pool is
                // used.
                if (GlobalControl.control.healthPoints >= 50)
                {
                    InvokeRepeating("GeneratePhrase", 9f, Random.Range(45, 65));
                }
                else
                {
                    InvokeRepeating("TalkWhenUnhealthy", 9f, Random.Range(45, 65));
                }
                // Setting casualPhrase keeps this branch from running again until combat clears
                // it, and clearing battlePhrase lets the combat branch run on the next encounter.
                casualPhrase = true;
                battlePhrase = false;
            }
        }
        else if (attackController.IsEnemyAround == true && scriptPhrase == false && gunPhrase == false && battlePhrase == false)
        {
            CancelInvoke();
            // First combat line after 3 s, then every 25 to 44 s (upper bound excluded), with that
            // interval fixed until the next switch. The method name is a string here too.
            InvokeRepeating("GenerateBattlePhrase", 3f, Random.Range(25, 45));
            battlePhrase = true;
            // Clearing casualPhrase makes the calm branch reschedule as soon as the enemy is gone
            // and no hold is active.
            casualPhrase = false;
        }

        // PlayerController raises finalMonolog. It is set back to false right after starting the
        // chain, so the coroutine starts only once, and final then keeps the calm branch from
        // scheduling idle talk for the rest of the scene.
        if (player.finalMonolog == true)
        {
            // StartCoroutine by string runs FinalMonologPT1 up to its first yield immediately,
            // inside this call.
            StartCoroutine("FinalMonologPT1");
            player.finalMonolog = false;
            final = true;
        }
    }

    /// <summary>
    /// Shared display routine for every phrase source in this class. It leaves colour and font
    /// style alone, so callers set those on the TextMesh before calling. Story triggers and the
    /// final chain pass one-element arrays; the routine pools pass their whole lists, and the text
    /// shown is whatever the RandomItem extension returns from the array.
    /// </summary>
    public void speakOnEvent(string[] phrases)
    {
        // Resetting time restarts the timeout that Update checks, so a new line always gets its
        // full display time even if it replaces one still on screen.
        time = 0f;
        // Marks a line as on screen; Update sets this back to true when the timer runs out.
        playerFinishedTalking = false;
        textComponent.enabled = true;
        // Sorting layer and order are set on the renderer on every call so the text draws on the
        // PlayerText layer at order 1.
        this.textComponent.sortingLayerName = "PlayerText";
        this.textComponent.sortingOrder = 1;
        GetComponent<TextMesh>().text = phrases.RandomItem();
    }

    /// <summary>
    /// Target of the repeating invoke set up by Update's combat branch. The guard rechecks the
    /// state when the invoke fires, so a call that comes after the player died, the enemy left, the
    /// final flag was raised or a story line started does nothing. All 64 localized strings are
    /// looked up and converted on each call before one is picked.
    /// </summary>
    public void GenerateBattlePhrase()
    {
        if (player.finalMonolog == false && attackController.IsEnemyAround == true && player.isDead == false && scriptPhrase == false)
        {
            // The same RGBA value is used for all ordinary speech in this class, so changing that
            // colour means editing each method that sets it.
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            // Each entry replaces the two-character sequence of a backslash followed by n in the
            // localized text with a real newline character, so translations can contain line
            // breaks. The same conversion is applied to every localized line in this class.
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_bf_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_11"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_12"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_13"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_14"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_15"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_16"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_17"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_18"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_19"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_20"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_21"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_22"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_23"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_24"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_25"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_26"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_27"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_28"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_29"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_30"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_31"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_32"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_33"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_34"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_35"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_36"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_37"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_38"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_39"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_40"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_41"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_42"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_43"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_44"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_45"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_46"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_47"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_48"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_49"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_50"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_51"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_52"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_53"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_54"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_55"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_56"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_57"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_58"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_59"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_60"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_61"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_62"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_63"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_bf_64"].Replace("\\n", "" + '\n'),
            });
        }
    }

    /// <summary>
    /// Speaks one of 17 companion lines when the player is alive and no story line is up. The first
    /// two entries are literal text rather than localization lookups, so they appear unchanged
    /// whatever the current language; the lookups start from the key ending in 2.
    /// </summary>
    public void TalkToCompanion()
    {
        if (player.isDead == false && scriptPhrase == false)
        {
            // Font style and colour are set before speakOnEvent because that routine leaves both
            // as they are.
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[] {
            "发生了什么?我好像在医务室…我是怎么到这里的?所有人都在哪里?",
            "噢,我的天啊…他为什么攻击我?",
            Localization.Locale.CurrentLanguageStrings["john_comp_go_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_11"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_12"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_13"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_14"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_15"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_go_16"].Replace("\\n", "" + '\n'),
            });
        }
    }

    /// <summary>
    /// Calm-pool method chosen by Update when healthPoints is below 50 at scheduling time. Its
    /// guard checks only isDead and scriptPhrase, not finalMonolog or IsEnemyAround, so it stops
    /// speaking during combat only because Update cancels its invoke when the combat branch runs.
    /// </summary>
    public void TalkWhenUnhealthy()
    {
        if (player.isDead == false && scriptPhrase == false)
        {
            // Uses its own colour and does not set the font style, so the text keeps whatever
            // style was last applied.
            GetComponent<TextMesh>().color = new Color32(255, 71, 71, 225);
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_hurt_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_11"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_12"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_13"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_14"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_15"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_16"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hurt_17"].Replace("\\n", "" + '\n'),
            });
        }
    }

    /// <summary>
    /// Speaks one of 20 lines under the same guard (player alive, no story line) and with the same
    /// normal style and colour as TalkToCompanion.
    /// </summary>
    public void TalkToDeadCompanion()
    {
        if (player.isDead == false && scriptPhrase == false)
        {
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_11"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_12"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_13"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_14"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_15"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_16"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_17"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_18"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_19"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_dead_20"].Replace("\\n", "" + '\n'),
            });
        }
    }

    /// <summary>
    /// Speaks one of 9 lines under the usual guard. Unlike the other routine methods, it plays the
    /// player speech sound and uses the colour of story lines, and it leaves the font style
    /// unchanged.
    /// </summary>
    public void DeadCompanion()
    {
        if (player.isDead == false && scriptPhrase == false)
        {
            // The sound plays only when the guard passes, so a dead player or an active story line
            // gets neither sound nor text.
            SoundManager.instance.RandomizePlayerSfx(player.speechSound);
            GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_comp_died_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_died_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_died_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_died_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_died_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_died_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_died_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_died_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_comp_died_9"].Replace("\\n", "" + '\n'),
            });
        }
    }

    /// <summary>
    /// Speaks one of 14 lines under the usual guard (player alive, no story line), with normal
    /// style and the ordinary speech colour.
    /// </summary>
    public void AlreadyHealthy()
    {
        if (player.isDead == false && scriptPhrase == false)
        {
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_healed_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_11"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_12"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_13"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_healed_14"].Replace("\\n", "" + '\n'),
            });
        }
    }

    /// <summary>
    /// Speaks one of 13 lines under the usual guard, with normal style and the ordinary speech
    /// colour.
    /// </summary>
    public void AlreadyWithShield()
    {
        if (player.isDead == false && scriptPhrase == false)
        {
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_has_shield_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_11"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_12"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_has_shield_13"].Replace("\\n", "" + '\n'),
            });
        }
    }

    /// <summary>
    /// Speaks one of 11 lines under the usual guard, with normal style and the ordinary speech
    /// colour.
    /// </summary>
    public void AlreadyHaveThisGun()
    {
        if (player.isDead == false && scriptPhrase == false)
        {
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_hasgun_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_hasgun_11"].Replace("\\n", "" + '\n'),
            });
        }
    }

    /// <summary>
    /// Calm-pool method chosen by Update when healthPoints is 50 or more at scheduling time. The
    /// guard checks all four conditions, so a call that fires during combat, death, the final flag
    /// or a story line is skipped, not queued. Example: with a 50 s interval, a call skipped
    /// because a story line is showing means no idle line for another 50 s, since the calm schedule
    /// is not restarted when the story line ends.
    /// </summary>
    public void GeneratePhrase()
    {
        if (player.finalMonolog == false && attackController.IsEnemyAround == false && player.isDead == false && scriptPhrase == false)
        {
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_rd_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_11"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_12"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_13"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_14"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_15"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_16"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_17"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_18"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_19"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_20"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_21"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_22"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_23"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_24"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_25"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_26"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_27"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_28"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_29"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_30"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_31"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_32"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_33"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_34"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_35"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_36"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_37"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_38"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_39"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_40"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_41"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_42"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_43"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_44"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_45"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_46"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_47"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_48"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_49"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_50"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_51"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_52"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_53"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_rd_54"].Replace("\\n", "" + '\n')
            });
        }
    }

    /// <summary>
    /// Two independent checks on the entering collider's tag. A Gun trigger gives a remark unless a
    /// story line is up; a ScriptTrigger always speaks, replacing whatever is showing, including a
    /// gun remark. Neither check looks at isDead.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Tag comparison with == on the tag string; a collider can match at most one of the two
        // blocks.
        if (other.tag == "Gun" && scriptPhrase == false)
        {
            GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            GetComponent<TextMesh>().color = new Color32(166, 225, 124, 225);
            // Set before speaking so that from this frame Update keeps the current schedule until
            // the remark has been up for 7 s. One of 23 lines is shown.
            gunPhrase = true;
            speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_gf_1"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_2"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_3"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_4"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_5"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_6"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_7"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_8"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_9"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_10"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_11"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_12"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_13"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_14"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_15"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_16"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_17"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_18"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_19"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_20"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_21"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_22"].Replace("\\n", "" + '\n'),
            Localization.Locale.CurrentLanguageStrings["john_gf_23"].Replace("\\n", "" + '\n'),
            });            
        }



        // Story triggers. The trigger object is deactivated so the same trigger cannot fire again
        // while it stays inactive. GetComponent still finds its ScriptTrigger afterwards because
        // deactivating a GameObject does not remove its components.
        if (other.tag == "ScriptTrigger")
        {
            // The speech sound and story colour are applied to every script trigger before its
            // number is checked.
            SoundManager.instance.RandomizePlayerSfx(player.speechSound);
            GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
            other.gameObject.SetActive(false);
            // Set even when no branch below matches. A number with no branch here, such as 17, 19
            // or 35, hides the trigger and plays the sound but calls no speakOnEvent, so the text
            // and the timer are left as they were.
            scriptPhrase = true;
            // Each number shows the single localized key with the same numeric suffix. The tests
            // are separate ifs on one value, so at most one matches and their order does not
            // matter (111 and 112 are tested after 119).
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 1)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_1"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 2)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_2"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 3)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_3"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 4)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_4"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 5)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_5"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 6)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_6"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 7)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_7"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 8)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_8"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 9)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_9"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 10)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_10"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 11)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_11"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 12)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_12"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 13)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_13"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 14)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_14"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 15)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_15"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 16)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_16"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 18)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_18"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 20)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_20"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 21)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_21"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 22)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_22"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 23)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_23"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 24)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_24"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 25)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_25"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 26)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_26"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 27)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_27"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 28)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_28"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 29)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_29"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 30)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_30"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 31)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_31"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 32)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_32"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 33)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_33"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 34)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_34"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 36)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_36"].Replace("\\n", "" + '\n') });
                // Some story numbers also set dialog: 36 to 1, 37 to 2, 38 to 3, 39 to 4, 41 to 5,
                // 43 to 6, 46 to 7, 49 to 8, 51 to 9, 54 to 10, 61 to 11, 62 to 12, 63 to 13, 100
                // to 14, 102 to 15, 103 to 16 and 106 to 14. All other numbers leave dialog
                // unchanged.
                dialog = 1;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 37)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_37"].Replace("\\n", "" + '\n') });
                dialog = 2;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 38)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_38"].Replace("\\n", "" + '\n') });
                dialog = 3;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 39)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_39"].Replace("\\n", "" + '\n') });
                dialog = 4;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 40)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_40"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 41)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_41"].Replace("\\n", "" + '\n') });
                dialog = 5;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 42)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_42"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 43)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_43"].Replace("\\n", "" + '\n') });
                dialog = 6;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 44)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_44"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 45)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_45"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 46)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_46"].Replace("\\n", "" + '\n') });
                dialog = 7;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 47)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_47"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 48)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_48"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 49)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_49"].Replace("\\n", "" + '\n') });
                dialog = 8;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 50)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_50"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 51)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_51"].Replace("\\n", "" + '\n') });
                dialog = 9;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 52)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_52"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 53)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_53"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 54)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_54"].Replace("\\n", "" + '\n') });
                dialog = 10;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 55)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_55"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 56)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_56"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 57)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_57"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 58)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_58"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 59)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_59"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 60)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_60"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 61)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_61"].Replace("\\n", "" + '\n') });
                dialog = 11;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 62)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_62"].Replace("\\n", "" + '\n') });
                dialog = 12;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 63)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_63"].Replace("\\n", "" + '\n') });
                dialog = 13;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 64)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_64"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 65)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_65"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 66)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_66"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 67)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_67"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 68)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_68"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 69)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_69"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 70)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_70"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 71)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_71"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 72)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_72"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 73)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_73"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 74)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_74"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 75)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_75"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 76)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_76"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 77)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_77"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 78)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_78"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 79)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_79"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 80)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_80"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 81)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_81"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 82)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_82"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 83)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_83"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 84)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_84"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 85)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_85"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 86)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_86"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 87)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_87"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 88)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_88"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 89)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_89"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 90)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_90"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 91)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_91"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 92)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_92"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 93)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_93"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 94)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_94"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 95)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_95"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 96)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_96"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 97)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_97"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 98)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_98"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 99)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_99"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 100)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_100"].Replace("\\n", "" + '\n') });
                // dialog is assigned after the line is shown; speakOnEvent does not read it, so
                // this order has no effect on the text.
                dialog = 14;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 101)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_101"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 102)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_102"].Replace("\\n", "" + '\n') });
                dialog = 15;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 103)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_103"].Replace("\\n", "" + '\n') });
                dialog = 16;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 104)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_104"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 105)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_105"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 106)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_106"].Replace("\\n", "" + '\n') });
                // Trigger 106 assigns the same dialog value as trigger 100.
                dialog = 14;
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 107)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_107"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 108)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_108"].Replace("\\n", "" + '\n') });
            }            
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 109)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_109"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 110)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_110"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 113)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_113"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 114)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_114"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 115)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_115"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 116)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_116"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 117)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_117"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 118)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_118"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 119)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_119"].Replace("\\n", "" + '\n') });
            }
            // Tested out of numeric order; since only one number can match, moving this test
            // changes nothing.
            if(other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 111)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_111"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 112)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_112"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 120) 
            { 
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_120"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 121)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_121"].Replace("\\n", "" + '\n') });
            }
            if (other.gameObject.GetComponent<ScriptTrigger>().scriptTriggerNumber == 122)
            {
                speakOnEvent(new string[] { Localization.Locale.CurrentLanguageStrings["john_sc_122"].Replace("\\n", "" + '\n') });
            }
        }
    }

    private IEnumerator FinalMonologPT1()
    {
        // These run synchronously inside the StartCoroutine call in Update, before the frame ends.
        // scriptPhrase makes every routine phrase method return without speaking.
        scriptPhrase = true;
        casualPhrase = false;
        battlePhrase = false;

        // Plays the named clips on the two animators held by the level manager.
        levelManager.topAnim.Play("InGamBtnTopMoveUp");
        levelManager.bottomAnim.Play("InGamBtnBottomMoveDown");
        // GetComponentsInChildren with no arguments returns only buttons on active objects, so
        // buttons that are inactive at this moment keep their enabled state and can respond again
        // if they are later activated.
        Button[] buttonsBottom = levelManager.bottomAnim.gameObject.GetComponentsInChildren<Button>();
        foreach (Button button in buttonsBottom)
        {
            // A disabled Button component no longer handles input events, so the bottom buttons
            // stop reacting for the rest of the scene.
            button.enabled = false;
        }
        // The assignment replaces any existing constraints with FreezePosition, and the OR on the
        // next line adds FreezeRotation, leaving the body fully frozen. Swapping the two lines
        // would drop the rotation freeze.
        player.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        player.gameObject.GetComponent<Rigidbody2D>().constraints |= RigidbodyConstraints2D.FreezeRotation;
        // The joystick image stays visible during these 8 s and is hidden only just before the
        // first line.
        yield return new WaitForSeconds(8);
        levelManager.joystick.GetComponent<Image>().enabled = false;

        // Each closing line plays the speech sound and uses the story colour, like story triggers.
        SoundManager.instance.RandomizePlayerSfx(player.speechSound);
        GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
        speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_sc_fin_1"].Replace("\\n", "" + '\n'),
            });
        StartCoroutine("FinalMonologPT2");
    }

    private IEnumerator FinalMonologPT2()
    {
        // These run in the same frame as the previous line, right after its speakOnEvent call, so
        // Update's timer holds that line against the 11 s limit rather than 7 s.
        scriptPhrase = true;
        casualPhrase = false;
        battlePhrase = false;
        // A script line stays up for 11 s (displaySeconds = 11 in Update), and the next one comes
        // after 12 s. The text is therefore hidden for about 1 s between monologue lines.
        yield return new WaitForSeconds(12);
        SoundManager.instance.RandomizePlayerSfx(player.speechSound);
        GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
        speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_sc_fin_2"].Replace("\\n", "" + '\n'),
            });
        // The third step starts now, so its wait also counts from the appearance of this line.
        StartCoroutine("FinalMonologPT3");
    }

    private IEnumerator FinalMonologPT3()
    {
        // As in the previous step, set in the frame the previous line appeared, so that line gets
        // the 11 s limit.
        scriptPhrase = true;
        casualPhrase = false;
        battlePhrase = false;
        yield return new WaitForSeconds(12);
        SoundManager.instance.RandomizePlayerSfx(player.speechSound);
        GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
        speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_sc_fin_3"].Replace("\\n", "" + '\n'),
            });
        StartCoroutine("FinalMonologPT4");
    }

    private IEnumerator FinalMonologPT4()
    {
        // Set in the frame the third line appeared. This is the last step that sets these flags;
        // the steps after it only wait and act.
        scriptPhrase = true;
        casualPhrase = false;
        battlePhrase = false;
        yield return new WaitForSeconds(12);
        SoundManager.instance.RandomizePlayerSfx(player.speechSound);
        GetComponent<TextMesh>().color = new Color32(101, 255, 124, 225);
        speakOnEvent(new string[] {
            Localization.Locale.CurrentLanguageStrings["john_sc_fin_4"].Replace("\\n", "" + '\n'),
            });
        StartCoroutine("FinalMonologPT5");
    }

    /// <summary>
    /// Waits 14 s after the fourth line and then plays the BlackScreenFadeIn clip on the level
    /// manager's blackScreen animator, 58 s into the sequence.
    /// </summary>
    private IEnumerator FinalMonologPT5()
    {
        yield return new WaitForSeconds(14);
        levelManager.blackScreen.Play("BlackScreenFadeIn");
        StartCoroutine("FinalMonologPT6");
    }

    /// <summary>
    /// Waits 4 s after the fade starts and plays finalShot through SoundManager.RandomizeSfx, 62 s
    /// into the sequence.
    /// </summary>
    private IEnumerator FinalMonologPT6()
    {
        yield return new WaitForSeconds(4);
        SoundManager.instance.RandomizeSfx(finalShot);
        StartCoroutine("FinalMonologPT7");
    }

    /// <summary>
    /// Waits 3 s after the sound, so the scene changes 65 s after the sequence began.
    /// </summary>
    private IEnumerator FinalMonologPT7()
    {
        yield return new WaitForSeconds(3);
        // Called before LoadScene so it runs while this scene is still loaded.
        GlobalControl.control.ResetSaved();
        // LoadScene by name only finds scenes added to the build settings; a single-mode load like
        // this one unloads the current scene, ending this coroutine chain with it.
        SceneManager.LoadScene("Credits");
    }
}
