/*
 * Lazily makes one object, kept across scene loads, with an effects source and a looping music
 * source muted per DataManager.isSoundOn when made, plus scene and email helpers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

public class Utility : MonoBehaviour
{
	private static Utility utility;

	private AudioSource sfx;
	private AudioSource bgm;

	public static Utility instance
	{
		get
		{
			// Also true once the object has been destroyed, so a fresh one is built then.
			if(!utility)
			{
				var go = new GameObject("Utility");
				DontDestroyOnLoad(go);
				utility = go.AddComponent<Utility>();
			}
			return utility;
		}
	}

	public static AudioSource sfxManager
	{
		get { return instance.sfx; }
	}

	public static AudioSource bgmManager
	{
		get { return instance.bgm; }
	}

	void Awake()
	{
		sfx = gameObject.AddComponent<AudioSource>();
		bgm = gameObject.AddComponent<AudioSource>();
		sfx.mute = !DataManager.isSoundOn;
		bgm.mute = !DataManager.isSoundOn;
	}

	public void PlayAudioClip(AudioClip clip)
	{
		sfx.PlayOneShot(clip);
	}

	public void PlayBGM(AudioClip clip)
	{
		bgm.clip = clip;
		bgm.loop = true;
		bgm.Play();
	}

	public void ChangeScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}

	public static bool IsEmail(string email)
	{
		return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}
}
