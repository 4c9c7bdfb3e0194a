/*
 * Runs one timed round. Awake resets progress on the first round, looks up the HUD, panels and
 * toggles by object name, and hides whatever the round type does not use. Start measures the
 * screen edges and launches StartGame, which shows the mission briefing and a countdown before
 * starting the timer and item spawner coroutines. Other scripts reach the shared instance to call
 * AddScore, LoseHeart and AddHeart, and all three return early once isEnded is set. GameEnd runs
 * at most once, when the timer hits zero or lives reach zero; it shows a lose panel, or adds the
 * round score to DataManager.score and moves on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened controller.
	/// </summary>
	public static GameController instance;

	public bool isBonusRound;
	public bool isFirstRound;

	public int secondsDuration = 100;
	public int targetScore = 1000;

	public float moneyObjectVelocity;
	public float randomObjectVelocity;
	public float gremlinVelocity;

	public float minSpawnTime = 0.5f;
	public float maxSpawnTime = 3f;

	public AudioClip bgm;

	public List<GameObject> items;

	/// <summary>
	/// Kept between 0 and 3 because AddHeart clamps it and reaching 0 ends the round. UpdateHeart
	/// relies on this range, since it indexes the three entries of lives.
	/// </summary>
	private int life = 3;
	private List<GameObject> lives;

	private Text scoreText;
	private Text timeText;
	private Text targetText;

	/// <summary>
	/// Points from this round only; DataManager.score holds earlier rounds and gets this value
	/// added only on a win.
	/// </summary>
	private int score;
	private float yTopBorder;
	private float xRightBorder;

	private GameObject winPanel;
	private GameObject losePanel;
	private GameObject pausePanel;

	private Text missionTargetScoreText;
	private Text missionTargetTimeText;

	private Text loseText;

	private Image counter;
	private Toggle soundTogglePause;
	private Toggle soundToggleLose;

	private bool isEnded;

	void Awake()
	{
		instance = this;

		// Starts a new run at level 1 with no carried score.
		if(isFirstRound)
		{
			DataManager.nextLevel = 1;
			DataManager.score = 0;
		}

		soundTogglePause = GameObject.Find("Sound Toggle Pause").GetComponent<Toggle>();
		soundToggleLose = GameObject.Find("Sound Toggle Lose").GetComponent<Toggle>();

		// The listener is added after isOn is set, so restoring the saved state does not call
		// ToggleSound during Awake.
		soundTogglePause.isOn = DataManager.isSoundOn;
		soundTogglePause.onValueChanged.AddListener(ToggleSound);

		soundToggleLose.isOn = DataManager.isSoundOn;
		soundToggleLose.onValueChanged.AddListener(ToggleSound);

		var playButton = GameObject.Find("Play Button").GetComponent<Button>();
		playButton.onClick.AddListener(OnPausePanelPlayButtonClick); 
		var pauseButton = GameObject.Find("Pause Button").GetComponent<Button>();
		pauseButton.onClick.AddListener(OnPauseButtonClick); 

		scoreText = GameObject.Find("Score Text").GetComponent<Text>();
		timeText = GameObject.Find("Time Text").GetComponent<Text>();
		targetText = GameObject.Find("Target Text").GetComponent<Text>();

		GameObject.Find("Game Complete Text").SetActive(isBonusRound);
		GameObject.Find("Level Completed").SetActive(!isBonusRound);
		GameObject.Find("Confetti").SetActive(isBonusRound);

		// GameObject.Find skips inactive objects, so each panel is looked up and stored before it
		// is hidden; later code reaches them only through these fields.
		winPanel = GameObject.Find("Win Panel");
		winPanel.SetActive(false);
		
		pausePanel = GameObject.Find("Pause Panel");
		pausePanel.SetActive(false);

		loseText = GameObject.Find("Lose Text").GetComponent<Text>();
		losePanel = GameObject.Find("Lose Panel");
		losePanel.SetActive(false);

		counter = GameObject.Find("Counter").GetComponent<Image>();
		counter.gameObject.SetActive(false);

		missionTargetScoreText = GameObject.Find("Mission Target Score Text").GetComponent<Text>();
		missionTargetTimeText = GameObject.Find("Mission Target Time Text").GetComponent<Text>();

		timeText.text = secondsDuration.ToString();

		lives = new List<GameObject>();
		lives.Add(GameObject.Find("Life 1"));
		lives.Add(GameObject.Find("Life 2"));
		lives.Add(GameObject.Find("Life 3"));

		GameObject.Find("Level Text").GetComponent<Text>().text = "LEVEL " + DataManager.nextLevel;

		var missionText = GameObject.Find("Mission Text").GetComponent<Text>();
		var missionTextBonus = GameObject.Find("Mission Text Bonus").GetComponent<Text>();

		if(isBonusRound)
		{
			missionText.enabled = false;
			missionTargetScoreText.enabled = false;
			targetText.enabled = false;
			// Bonus rounds have no score target, so the time target moves to a fixed anchored
			// position and every heart is hidden.
			missionTargetTimeText.rectTransform.anchoredPosition = new Vector2(0, -165f);

			foreach (var heart in lives) {
				heart.SetActive(false);
			}
		}
		else
		{
			missionTextBonus.enabled = false;
		}
	}

	/// <summary>
	/// Both the pause and lose toggles call this, and it sets each toggle's isOn so the two stay in
	/// sync with DataManager and both audio managers.
	/// </summary>
	void ToggleSound(bool toggled)
	{
		DataManager.isSoundOn = toggled;

		soundTogglePause.isOn = toggled;
		soundToggleLose.isOn = toggled;

		Utility.sfxManager.mute = !DataManager.isSoundOn;
		Utility.bgmManager.mute = !DataManager.isSoundOn;
	}

	private void OnPausePanelPlayButtonClick()
	{
		Time.timeScale = 1;
		pausePanel.SetActive(false);
	}

	private void OnPauseButtonClick()
	{
		Time.timeScale = 0;
		pausePanel.SetActive(true);
	}

	void Start()
	{
		if(bgm)
		{
			Utility.instance.PlayBGM(bgm);
		}

		var topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));
		yTopBorder = topRight.y;
		xRightBorder = topRight.x;

		missionTargetScoreText.text = targetScore.ToString();
		missionTargetTimeText.text = secondsDuration.ToString();

		UpdateAllScore();

		StartCoroutine(StartGame());
	}

	void Update()
	{
		// Escape toggles pause by comparing Time.timeScale with exactly 1, the only nonzero value
		// this class sets.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(Time.timeScale == 1f)
			{
				OnPauseButtonClick();
			}
			else
			{
				OnPausePanelPlayButtonClick();
			}
		}
	}

	/// <summary>
	/// Example: with 1200 carried over and 300 earned against a target of 1000, scoreText shows
	/// "1500" and targetText shows "300/1000".
	/// </summary>
	void UpdateAllScore()
	{
		scoreText.text = (DataManager.score + score).ToString();
		targetText.text = score + "/" + targetScore;
	}

	IEnumerator StartGame()
	{
		LeanTween.scale(missionTargetScoreText.gameObject, new Vector2(1.2f, 1.2f), 0.25f)
		.setLoopPingPong(4);

		LeanTween.scale(missionTargetTimeText.gameObject, new Vector2(1.2f, 1.2f), 0.25f)
		.setLoopPingPong(4);

		// Bonus rounds keep the briefing one second longer (3.5 s versus 2.5 s). The counter image
		// then shows for 3 s before play begins.
		yield return new WaitForSeconds(isBonusRound ? 3.5f : 2.5f);

		GameObject.Find("Mission Panel").SetActive(false);

		counter.gameObject.SetActive(true);

		yield return new WaitForSeconds(3f);

		counter.gameObject.SetActive(false);

		StartCoroutine(StartTimer());
		StartCoroutine(StartSpawnItem());
	}

	/// <summary>
	/// Hides all three hearts, then shows the first life of them.
	/// </summary>
	void UpdateHeart()
	{
		for (int i = 0; i < 3; i++)
		{
			lives[i].SetActive(false);
		}

		for (int i = 0; i < life; i++)
		{
			lives[i].SetActive(true);
		}
	}

	/// <summary>
	/// Waits in scaled time, so pausing with timeScale 0 also freezes the countdown. Example:
	/// starting at 100, it shows 100 down to 1, then 0, and ends the round.
	/// </summary>
	IEnumerator StartTimer()
	{
		while(secondsDuration > 0)
		{
			timeText.text = secondsDuration.ToString();
			yield return new WaitForSeconds(1);
			secondsDuration--;
		}
		timeText.text = secondsDuration.ToString();

		GameEnd();
	}

	IEnumerator StartSpawnItem()
	{
		while(true)
		{
			// Random.Range with int arguments excludes the upper bound, so every entry of items
			// can be picked.
			var item = items[Random.Range(0, items.Count)];
			var go = Instantiate(item);
			var pos = transform.position;
			// Places the item one unit inside each horizontal edge and one unit above the top of
			// the view, using the borders measured in Start. Example: xRightBorder 10 gives x
			// between -9 and 9.
			pos.x = Random.Range(-xRightBorder + 1, xRightBorder - 1);
			pos.y = yTopBorder + 1;

			go.transform.position = pos;

			var type = go.GetComponent<FallingItem>().type;
			var rigid = go.GetComponent<Rigidbody2D>();

			var v = rigid.velocity;

			// The type's speed is added on top of the prefab's existing velocity; any other type
			// keeps the velocity it already has.
			if(type == FallingType.Money)
			{
				v.y -= moneyObjectVelocity;
			}
			else if(type == FallingType.Gremlin)
			{
				v.y -= gremlinVelocity;
			}
			else if(type == FallingType.Random)
			{
				v.y -= randomObjectVelocity;
			}

			rigid.velocity = v;

			// The random delay uses scaled time, so spawning also stops while paused.
			yield return new WaitForSeconds(Random.Range(minSpawnTime, maxSpawnTime));
		}
	}

	private void GameEnd()
	{
		// The isEnded guard makes this run once, even if the timer and the last heart both end the
		// round. StopAllCoroutines then halts the timer and the spawner.
		if(!isEnded)
		{
			isEnded = true;

			StopAllCoroutines();

			SuitcaseMover.instance.ToggleControl(false);

			// Running out of lives is checked first, so a player who reached the target but has no
			// hearts left still loses.
			if(life == 0)
			{
				loseText.text = "You ran out of lives!";
				losePanel.SetActive(true);
			}
			else if(score < targetScore)
			{
				// Example: target 1000 and score 750 shows "You just need 250 points!".
				loseText.text = "You ran out of time!" + "\n" + "You just need " + (targetScore - score) + " points!";
				losePanel.SetActive(true);
			}
			else
			{
				DataManager.score += score;

				winPanel.SetActive(true);	
				winPanel.transform.Find("Score Win Text").GetComponent<Text>().text = DataManager.score.ToString();

				// Invoke waits in scaled time, leaving the win panel on screen before ChangeScene
				// runs.
				Invoke("ChangeScene", isBonusRound ? 4f : 2f);
			}
		}
	}

	private void ChangeScene()
	{
		// Levels up to 10 return to the map; once the counter passes 10, the run goes to the form
		// scene.
		DataManager.nextLevel++;
		if(DataManager.nextLevel <= 10)
		{
			SceneManager.LoadScene("map");
		}
		else
		{
			SceneManager.LoadScene("form");
		}
	}
	
	public void AddScore(int scr)
	{
		if(isEnded)
			return;

		score += scr;

		// Negative amounts are allowed, but the round score never drops below 0. Example: 30 plus
		// -50 gives 0.
		if(score < 0)
		{
			score = 0;
		}
			
		UpdateAllScore();
	}

	public void LoseHeart()
	{
		if(isEnded)
			return;

		life--;
		UpdateHeart();
		if(life == 0)
		{
			GameEnd();
		}
	}

	public void AddHeart()
	{
		if(isEnded)
			return;

		// Hearts beyond three are discarded.
		life++;
		if(life > 3)
		{
			life = 3;
		}
		UpdateHeart();
	}
}
