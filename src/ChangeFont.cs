/*
 * Awake loads a font from Resources, applies it to every listed Text, and writes 1000, 2500 and
 * 4000 into the first three. The Space key then triggers fireButton's click handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeFont : MonoBehaviour
{
	public Font font;
	public List<Text> objectTexts;
	public Button fireButton;
	void Awake()
	{
		font = Resources.Load("fonts/AilmentFont", typeof(Font)) as Font;
		if (objectTexts.Count > 0)
		{
			for (int i = 0; i < objectTexts.Count; i++) 
			{
				objectTexts [i].font = font;
			}
		}
		if (objectTexts.Count > 0)
		{
			// Needs at least three entries whenever the list is not empty, or indexing throws.
			objectTexts[0].text = 1000.ToString();
			objectTexts[1].text = 2500.ToString();
			objectTexts[2].text = 4000.ToString();
		}
	}
	void Start () {
		
	}
	
	void Update () {

		if (Input.GetKeyDown(KeyCode.Space))
		{
			// Runs the button's listeners directly, the same as a click.
			fireButton.onClick.Invoke();
		}
	}
}
