/*
 * Switches the shared music source to the menu track, then loads MainMenu 42 seconds later by
 * invoking LoadLeve1 by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainMenu : MonoBehaviour
{
	private void Start()
	{
		SoundManager.instance.menuMusicSource.Stop();
		SoundManager.instance.menuMusicSource.clip = SoundManager.instance.menuMusicTrack;
		SoundManager.instance.menuMusicSource.Play();
		Invoke("LoadLeve1", 42f);
	}

	public void LoadLeve1()
	{
		SceneManager.LoadScene("MainMenu");
	}
}
