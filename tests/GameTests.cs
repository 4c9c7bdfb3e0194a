/*
 * Drives the game through text commands sent to Player.Run (load, click, tap, wait, key, type) and
 * checks scene names, UI texts and DataManager fields after each step. Time scale, sound and
 * leaderboard settings are static and shared between tests, so the constructor resets them. xUnit
 * builds a new instance for each test, so each one starts from that state. Run captures what the
 * commands print, so tests can look for audio lines. Catch puts an item straight onto the suitcase
 * instead of waiting for one to fall.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	public GameTests()
	{
		// Earlier tests pause time or mute sound, so both are restored here before every test.
		Time.timeScale = 1;
		DataManager.isSoundOn = true;
		Utility.sfxManager.mute = Utility.bgmManager.mute = false;
		// Leaderboard requests from these tests go to port 1 on this machine.
		DataManager.leaderboardUrl = "http://127.0.0.1:1/";
	}

	// Runs player commands and gives back what they print.
	internal static string Run(params string[] lines)
	{
		// The current writer is kept so that Console output goes back to it once the commands have
		// run.
		var console = System.Console.Out;
		var output = new System.IO.StringWriter();
		System.Console.SetOut(output);
		foreach (var line in lines)
			Player.Run(line);
		System.Console.SetOut(console);
		// This holds everything printed during the commands, such as the "audio: wrong submission"
		// line the form test looks for.
		return output.ToString();
	}

	internal static string Text(string name)
	{
		// GameObject.Find returns null for a missing or inactive object, so in that case this
		// throws instead of returning text.
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	static bool Active(string name)
	{
		// Because Find skips inactive objects, false means the object is either hidden or absent.
		return GameObject.Find(name) != null;
	}

	// Drops a round's item of that type onto the suitcase.
	static void Catch(FallingType type)
	{
		// This is the first prefab of the round with that type; First throws if the round has
		// none.
		var prefab = GameController.instance.items.First(item => item.GetComponent<FallingItem>().type == type);
		// The item is placed 0.5 units above the suitcase, and one engine step lets the catch take
		// effect before the caller checks.
		Object.Instantiate(prefab, SuitcaseMover.instance.transform.position + new Vector3(0, 0.5f), Quaternion.identity);
		Engine.Step();
	}

	[Fact]
	public void HomeOpensTheTutorialFirstThenFranceAndItsToggleMutesSound()
	{
		// A FirstPlay of 0 sends the first Play to the tutorial, and the second Play then goes to
		// France.
		PlayerPrefs.SetInt("FirstPlay", 0);
		Run("load home", "click Button Play");
		Assert.Equal("tutorial", Engine.scene);
		Run("load home", "click Button Play");
		Assert.Equal("game france", Engine.scene);

		Run("load home", "click Sound Toggle");
		Assert.True(Utility.sfxManager.mute && Utility.bgmManager.mute);
		Run("click Sound Toggle");
		Assert.False(Utility.sfxManager.mute || Utility.bgmManager.mute);
	}

	[Fact]
	public void TutorialWaitsForTapsWhileItsItemsActThenOpensFrance()
	{
		Run("load tutorial", "wait 4");
		Assert.True(Active("tutor1"));
		Run("tap 960 100", "wait 0.1", "tap 1241 100", "wait 5.6");
		// By this point the two taps have brought the score to 60.
		Assert.Equal("60", Text("Score Text"));

		Run("tap 960 100", "wait 2");
		Assert.True(Active("tutor2") && Active("Life 3"));
		Run("tap 0 0", "wait 1.5");
		Assert.False(Active("Life 3"));
		Run("wait 1.5", "tap 0 0", "wait 1.5");
		// During these steps the score falls from 60 to 40, while Life 3 has already gone.
		Assert.Equal("40", Text("Score Text"));
		Run("wait 1.5", "tap 0 0", "wait 1.5");
		Assert.True(Active("Life 3"));
		Run("wait 2.5");
		Assert.Equal("game france", Engine.scene);
	}

	[Fact]
	public void RoundSpawnsItemsAtTheirSpeedsAndAWinAddsToTheTotalAndOpensTheMap()
	{
		Run("load game france", "wait 1");
		Assert.Equal("LEVEL 1", Text("Level Text"));
		Assert.Equal("60", Text("Mission Target Score Text"));
		Run("wait 2");
		Assert.False(Active("Mission Panel"));
		Assert.True(Active("Counter"));
		Run("wait 4");
		Assert.Equal("29", Text("Time Text"));

		var game = GameController.instance;
		// Travel cards are left out, so only money, gremlins and other items have their speeds
		// checked.
		var items = Engine.Live<FallingItem>().Where(item => item.type != FallingType.TravelCard).ToList();
		Assert.NotEmpty(items);
		foreach (var item in items)
		{
			// Money uses moneyObjectVelocity, gremlins use gremlinVelocity and anything else uses
			// randomObjectVelocity; the velocity is negative because items fall.
			var speed = item.type == FallingType.Money ? game.moneyObjectVelocity : item.type == FallingType.Gremlin ? game.gremlinVelocity : game.randomObjectVelocity;
			Assert.Equal(-speed, item.GetComponent<Rigidbody2D>().velocity.y);
		}

		Catch(FallingType.Money);
		Catch(FallingType.Money);
		// Each money catch is worth 10, so two give 20 of the 60 target.
		Assert.Equal("20/60", Text("Target Text"));
		game.AddScore(40);
		// Adding 40 reaches the 60 target exactly, and hiding the suitcase stops further catches
		// from changing that before time runs out.
		SuitcaseMover.instance.gameObject.SetActive(false);
		Run("wait 30");
		Assert.Equal("60", Text("Score Win Text"));
		Run("wait 2");
		Assert.Equal("map", Engine.scene);
		Assert.Equal((60, 2), (DataManager.score, DataManager.nextLevel));
	}

	[Fact]
	public void CaughtItemsChangeTheScoreAndHeartsWithinTheirBounds()
	{
		Run("load game canada");
		Catch(FallingType.Random);
		// Starting at 0, a Random catch still leaves 0. Money followed by Random is also back at
		// 0, and one more Money gives 10, so the score never drops below 0.
		Assert.Equal("0/90", Text("Target Text"));
		Catch(FallingType.Money);
		Catch(FallingType.Random);
		Assert.Equal("0/90", Text("Target Text"));
		Catch(FallingType.Money);
		Assert.Equal("10/90", Text("Target Text"));

		Catch(FallingType.Gremlin);
		Assert.False(Active("Life 3"));
		Catch(FallingType.TravelCard);
		// Two travel cards after one gremlin bring back only Life 3, and the next gremlin removes
		// just that heart, so hearts stop at three.
		Catch(FallingType.TravelCard);
		Assert.True(Active("Life 3"));
		Catch(FallingType.Gremlin);
		Assert.True(Active("Life 2") && !Active("Life 3"));
	}

	[Fact]
	public void RoundIsLostByTimeWithThePointsStillNeededOrByHearts()
	{
		Run("load game turkey");
		SuitcaseMover.instance.gameObject.SetActive(false);
		GameController.instance.AddScore(30);
		Run("wait 37");
		// The message gives the shortfall, which is 70 here after scoring 30.
		Assert.Equal("You ran out of time!\nYou just need 70 points!", Text("Lose Text"));

		Run("load game turkey");
		for (int i = 0; i < 3; i++)
			Catch(FallingType.Gremlin);
		Assert.Equal("You ran out of lives!", Text("Lose Text"));
		Run("wait 40");
		// A loss by hearts keeps the round's scene loaded even after 40 seconds.
		Assert.Equal("game turkey", Engine.scene);
	}

	[Fact]
	public void PauseAndResumeByButtonsAndEscapeWithBothSoundTogglesInStep()
	{
		Run("load game usa", "click Pause Button");
		Assert.True(Time.timeScale == 0 && Active("Pause Panel"));
		Run("click Play Button");
		Assert.True(Time.timeScale == 1 && !Active("Pause Panel"));
		Run("key Escape");
		Assert.True(Time.timeScale == 0 && Active("Pause Panel"));

		Run("click Sound Toggle Pause");
		// Engine.objects is used because the lose panel's toggle is inactive and Find cannot see
		// it; it has to follow the pause toggle.
		var lose = Engine.objects.First(go => go.name == "Sound Toggle Lose").GetComponent<Toggle>();
		Assert.False(lose.isOn || DataManager.isSoundOn);
		Assert.True(Utility.sfxManager.mute && Utility.bgmManager.mute);

		Run("key Escape");
		Assert.True(Time.timeScale == 1 && !Active("Pause Panel"));
	}

	[Fact]
	public void BonusRoundHasNoTargetOrHeartsAndWinsIntoTheForm()
	{
		Run("load game uk");
		Assert.False(Active("Life 1") || GameObject.Find("Target Text").GetComponent<Text>().enabled);
		Run("wait 38");
		Assert.True(Active("Game Complete Text"));
		Run("wait 4");
		Assert.Equal("form", Engine.scene);
	}

	[Fact]
	public void MapFliesTheRouteOfTheNextLevelLandsAndLoadsItsRound()
	{
		DataManager.nextLevel = 3;
		Run("load map", "wait 1");
		Assert.InRange(Engine.objects.Count(go => go.name == "Line(Clone)"), 15, 21);
		Assert.True(GameObject.Find("Plane").transform.position.x > -7);
		Assert.True(Active("3_inactive") && !Active("Landing"));

		Run("wait 3.5");
		Assert.True(Active("Landing"));
		Assert.True(GameObject.Find("3").GetComponent<SpriteRenderer>().enabled);
		Run("wait 1");
		Assert.Equal("game australia", Engine.scene);
	}

	[Fact]
	public void FormRefusesAnEmptyFieldOrABadEmailSavesAGoodEntryAndEscapeLeavesUnsaved()
	{
		// An empty Name or Email is refused before the format check, and Escape leaves without
		// saving, so Email stays "". " Bo " is saved as "Bo".
		DataManager.name = DataManager.email = "";
		var output = Run("load form", "type InputField Name=Ann", "click Button Submit");
		Assert.Equal("Please fill all required fields", Text("Text Wrong"));
		Assert.Contains("audio: wrong submission", output);
		Run("type InputField Email=ann.example.com", "click Button Submit");
		Assert.Equal("Wrong email format", Text("Text Wrong"));

		Run("type InputField Email=ann@example.com", "key Escape");
		Assert.Equal(("leaderboard", ""), (Engine.scene, DataManager.email));

		output = Run("load form", "type InputField Name= Bo ", "type InputField Email=bo@example.com", "click Button Submit");
		Assert.Contains("audio: correct submission", output);
		Assert.Equal(("leaderboard", "Bo", "bo@example.com"), (Engine.scene, DataManager.name, DataManager.email));
	}
}
