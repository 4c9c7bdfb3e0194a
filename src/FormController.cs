/*
 * Wires a name and email form, found in the scene by object name and prefilled from DataManager.
 * Submitting trims both inputs. If either is empty, or the email fails Utility.IsEmail, it shows
 * an error text and plays the wrong-submission clip. Otherwise it plays the correct clip, stores
 * both values in DataManager and loads the leaderboard scene. The back button loads the same scene
 * without validating or saving anything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FormController : MonoBehaviour 
{
	private const string NEXT_SCENE = "leaderboard";
	public AudioClip correctSubmission;
	public AudioClip wrongSubmission;

	private InputField nameField;
	private InputField emailField;
	private Text textWrong;

	void Awake()
	{
		nameField = GameObject.Find("InputField Name").GetComponent<InputField>();
		nameField.text = DataManager.name;

		emailField = GameObject.Find("InputField Email").GetComponent<InputField>();
		emailField.text = DataManager.email;

		textWrong = GameObject.Find("Text Wrong").GetComponent<Text>();
		textWrong.gameObject.SetActive(false);

		GetComponent<BackButtonHandler>().BackEvent.AddListener(delegate {
			SceneManager.LoadScene(NEXT_SCENE);
		});

		GameObject.Find("Button Submit").GetComponent<Button>().onClick.AddListener(delegate {
				SubmitData();
		});
	}

	private void SubmitData()
	{
		var name = nameField.text.Trim();
		var email = emailField.text.Trim();

		// Trimming first makes whitespace-only input count as empty, so "  " is rejected here
		// rather than reaching the email format check.
		if(name == string.Empty || email == string.Empty)
		{
			textWrong.gameObject.SetActive(true);
			textWrong.text = "Please fill all required fields";

			Utility.instance.PlayAudioClip(wrongSubmission);

			return;
		} 	
		else if(!Utility.IsEmail(email))
		{
			textWrong.gameObject.SetActive(true);
			textWrong.text = "Wrong email format";

			Utility.instance.PlayAudioClip(wrongSubmission);

			return;
		}

		Utility.instance.PlayAudioClip(correctSubmission);

		// Values are written only after both checks pass, so DataManager holds either the old
		// values or fully validated ones.
		DataManager.name = name;
		DataManager.email = email;

		SceneManager.LoadScene(NEXT_SCENE);
	}
}
