/*
 * Shares a screenshot of the game from the pause screen. A click plays a sound and starts a
 * coroutine. The coroutine hides the pause overlay's images and texts, shows the logo, and waits
 * for the frame to finish rendering. It then saves the screen as a PNG in the temporary cache,
 * hands the file to NativeShare, freezes time again and restores the overlay.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShareButton : MonoBehaviour
{

    public AudioClip buttonSound;
    private PauseScreen pauseScreen;

    void Start()
    {
        pauseScreen = FindObjectOfType<PauseScreen>();

        // The logo stays hidden until the capture, when it appears on the screenshot.
        if (pauseScreen)
        {
            pauseScreen.ailmentLogo.GetComponent<Image>().enabled = false;

        }
    }

    public void ClickShare()
    {
        SoundManager.instance.RandomizeSfx(buttonSound);
        StartCoroutine(TakeScreenshotAndShare());
    }

    IEnumerator TakeScreenshotAndShare()
    {

        if (pauseScreen)
        {
            foreach (var image in pauseScreen.blackScreen.GetComponentsInChildren<Image>())
            {
                image.enabled = false;
            }
            pauseScreen.ailmentLogo.GetComponent<Image>().enabled = true;

            foreach (var text in pauseScreen.blackScreen.GetComponentsInChildren<Text>())
            {
                text.enabled = false;
            }

        }

        Time.timeScale = 1;
        // ReadPixels must run after rendering ends, so the capture waits for the end of the frame.
        yield return new WaitForEndOfFrame();

        // The texture has the full screen size, RGB with no alpha and no mipmaps, and the whole
        // screen is copied into it from the origin.
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();

        string filePath = Path.Combine(Application.temporaryCachePath, "Ailment_screenshot.png");
        File.WriteAllBytes(filePath, screenshot.EncodeToPNG());

        // To avoid memory leaks
        Destroy(screenshot);


        new NativeShare().AddFile(filePath)
        .SetSubject("Ailment - pixelart action").SetText("This game is insane!\nCheck it out now on https://play.google.com/store/apps/details?id=com.ZenveRia.Ailment!").Share();

        // Leaves the game paused afterward, whatever the time scale was before the click.
        Time.timeScale = 0;

        if (pauseScreen)
        {
            // Turns on every image and text under the overlay, including any that were off before
            // the capture, and hides the logo again.
            foreach (var image in pauseScreen.blackScreen.GetComponentsInChildren<Image>())
            {
                image.enabled = true;
            }
            pauseScreen.ailmentLogo.GetComponent<Image>().enabled = false;


            foreach (var text in pauseScreen.blackScreen.GetComponentsInChildren<Text>())
            {
                text.enabled = true;
            }

        }
    }
}
