/*
 * Plays an intro text: after 3 seconds it types the localized "cinematic" string into this
 * object's Text one character every 0.07 seconds, and at 24 seconds it loads Level1 whether typing
 * has ended or not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class AutotypeText : MonoBehaviour {
	

	string cinematicText;

	// Use this for initialization
	void Start () {
		Invoke ("Typing", 3);
		Invoke("LoadLeve1", 24);
	}
	void Typing()
	{
        
        StartCoroutine(Autotype());

    }

	IEnumerator Autotype() 
	{
		if (Localization.Locale.CurrentLanguageStrings.ContainsKey("cinematic"))
		{
            // Turns the stored two-character sequence backslash-n into real line breaks.
            cinematicText = Localization.Locale.CurrentLanguageStrings["cinematic"].Replace("\\n", "\n");
        }
        else
        {
            cinematicText = "Translation error 404";
        }

		

		foreach (char letter in cinematicText.ToCharArray()) 
		{
			// Appends to any text already in the component rather than replacing it.
			gameObject.GetComponent<Text>().text += letter.ToString();
			yield return new WaitForSeconds (0.07f);
		}
	}
	public void LoadLeve1 ()
	{
		SceneManager.LoadScene ("Level1");
	}
}
