/*
 * Sets up the title screen. The sound toggle starts from DataManager.isSoundOn, and ToggleSound
 * writes changes back and mutes or unmutes both audio managers. Play sends a first-time player to
 * the tutorial and everyone else to the "game france" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeController : MonoBehaviour
{
	private Toggle soundToggle;

	void Awake()
	{
		soundToggle = GameObject.Find("Sound Toggle").GetComponent<Toggle>();
		soundToggle.isOn = DataManager.isSoundOn;

		Button playButton = GameObject.Find("Button Play").GetComponent<Button>();
		playButton.onClick.AddListener(OnPlayButtonClick);
	}

	void OnPlayButtonClick()
	{
		// GetInt returns 0 when the key is absent, and the flag is set before the tutorial loads,
		// so later presses skip it.
		int firstTime = PlayerPrefs.GetInt("FirstPlay");
		if(firstTime == 0) // first time
		{
			PlayerPrefs.SetInt("FirstPlay", 1);
			SceneManager.LoadScene("tutorial");
		}
		else
		{
			SceneManager.LoadScene("game france");	
		}
	}

	public void ToggleSound()
	{
		DataManager.isSoundOn = soundToggle.isOn;

		Utility.sfxManager.mute = !DataManager.isSoundOn;
		Utility.bgmManager.mute = !DataManager.isSoundOn;
	}
}
