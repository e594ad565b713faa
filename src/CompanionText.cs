/*
 * Shows a companion's spoken line as 3D text, driven by the shared player dialogue state. Each
 * frame Update advances a timer and hides the text ten seconds after the last line. It keeps the
 * Target component enabled only while a line is showing. Once the player has finished talking, it
 * picks the localized line whose number falls in this companion's range. Lines go through
 * WaitTillSpeak, which calls speakOnEvent and then marks a phrase as active.
 */
using UnityEngine;

public class CompanionText : MonoBehaviour {

    public enum CompanionName { Arbine, Rich, Spencer }

    public CompanionName companionName;

    public MeshRenderer textComponent;

    /// <summary>
    /// Seconds a shown line stays visible, compared against time, which speakOnEvent resets to
    /// zero.
    /// </summary>
    private int textCountDown = 10;

    /// <summary>
    /// True while a line from WaitTillSpeak is showing; it blocks new dialogue lines and drives
    /// Target.enabled until the timeout clears it.
    /// </summary>
    public bool compScriptPhrase = false;

    private PlayerText playerText;
    

    /// <summary>
    /// Seconds since the last line was shown; it starts at zero, so the timeout first fires ten
    /// seconds after updates begin.
    /// </summary>
    private float time = 0f;

    private Companion companion;

    private Target target;

    private float waitTime;


    void Start() {
        this.textComponent = this.gameObject.GetComponent<MeshRenderer>();
        this.textComponent.enabled = false;
        playerText = FindObjectOfType<PlayerText>();
        companion = gameObject.GetComponentInParent<Companion>();
        // Start needs a Companion among this object's parents and a Target among the Companion's
        // parents.
        target = companion.GetComponentInParent<Target>();
    }

    void Update() {

        time += Time.deltaTime;

        // Time keeps growing after the timeout, so this branch runs every frame until speakOnEvent
        // resets it.
        if (time >= textCountDown) {
            this.textComponent.enabled = false;
            this.compScriptPhrase = false;
        }

        if (compScriptPhrase) {
            target.enabled = true;
        } else {
            target.enabled = false;
        }

        if(playerText != null) {
            if(playerText.playerFinishedTalking) {
                // Each companion answers only its own dialog numbers: Arbine 1 to 10, Rich 11 to
                // 13, Spencer 14 to 16, each read from key comp_f_N. A number outside this range
                // is left unchanged.
                if(companionName == CompanionName.Arbine) {
                    if(playerText.dialog == 1 && compScriptPhrase == false) {
                        // Replace turns each literal backslash-n pair in the localized string into
                        // a real line break for the TextMesh.
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_1"].Replace(@"\n", "" + "\n"));
                        // Setting dialog to zero uses up the request so the line shows once. For
                        // Rich with dialog 12, comp_f_12 shows, dialog becomes 0 and the text
                        // stays for ten seconds; a request arriving meanwhile waits for the
                        // timeout.
                        playerText.dialog = 0;
                    }
                    if(playerText.dialog == 2 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_2"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if(playerText.dialog == 3 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_3"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if(playerText.dialog == 4 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_4"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if(playerText.dialog == 5 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_5"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if(playerText.dialog == 6 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_6"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if(playerText.dialog == 7 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_7"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if(playerText.dialog == 8 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_8"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if(playerText.dialog == 9 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_9"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 10 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_10"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                } else if(companionName == CompanionName.Rich) {
                    if (playerText.dialog == 11 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_11"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 12 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_12"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 13 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_13"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                } else if(companionName == CompanionName.Spencer) {
                    if (playerText.dialog == 14 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_14"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 15 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_15"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                    if (playerText.dialog == 16 && compScriptPhrase == false) {
                        WaitTillSpeak(Localization.Locale.CurrentLanguageStrings["comp_f_16"].Replace(@"\n", "" + "\n"));
                        playerText.dialog = 0;
                    }
                }
                
            }
        }
    }


    /// <summary>
    /// Shows words at once: restarts the ten-second timer, plays the speech sound from the
    /// PlayerController above playerText, and draws the renderer on the PlayerText sorting layer.
    /// It depends on the playerText found in Start.
    /// </summary>
    public void speakOnEvent(string words) {

        time = 0f;

        SoundManager.instance.RandomizePlayerSfx(new AudioClip[] { playerText.GetComponentInParent<PlayerController>().speechSound });

        this.textComponent.enabled = true;

        this.textComponent.sortingLayerName = "PlayerText";

        this.textComponent.sortingOrder = 1;

        GetComponent<TextMesh>().text = words;
    }

    /// <summary>
    /// Applies the same renderer setup as speakOnEvent without changing text, timer or sound.
    /// </summary>
    private void TextCompSetup() {

        this.textComponent.enabled = true;

        this.textComponent.sortingLayerName = "PlayerText";

        this.textComponent.sortingOrder = 1;

    }

    /// <summary>
    /// Unlike speakOnEvent alone, this also sets compScriptPhrase, which enables the Target and
    /// holds off further dialog lines until the timeout.
    /// </summary>
    public void WaitTillSpeak(string words) {

        speakOnEvent(words);
        compScriptPhrase = true;
    }

}
