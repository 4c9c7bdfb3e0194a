// Stand-ins for the game's scenes: each builds just the objects that its scripts look up, named and
// nested as they look them up, with the values the editor would have set, and the controller last.
// No art: sprites are names and positions only.
using System;
using System.Collections.Generic;
using Alrelix;
using UnityEngine;
using UnityEngine.UI;

internal static class Scenes
{
	static readonly string[] countries = { "france", "usa", "australia", "canada", "turkey", "thailand", "dubai", "switzerland", "south africa", "uk" };
	static readonly float[,] pins = { { 0, 2 }, { -7, 2 }, { 8, -3 }, { -6, 4 }, { 2, 1.5f }, { 6, 0 }, { 3, 0.5f }, { 0.5f, 2.2f }, { 1, -3 }, { -0.5f, 3 } };

	internal static void Build(string name)
	{
		var level = Array.IndexOf(countries, name.Replace("game ", "")) + 1;
		if (name.StartsWith("game ") && level > 0)
			Game(level);
		else if (name == "home")
			Home();
		else if (name == "tutorial")
			Tutorial();
		else if (name == "map")
			Map();
		else if (name == "form")
			Form();
		else if (name == "leaderboard" || name == "leaderboard top5")
			Leaderboard(name == "leaderboard top5");
		else
			Debug.Log("no scene named " + name);
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.position = new Vector3(x, y);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new()
	{
		return Make(name, parent, x, y).AddComponent<T>();
	}

	// The editor sets a controller's fields before its Awake.
	static void Controller<T>(Action<T> set) where T : MonoBehaviour, new()
	{
		var go = Make(typeof(T).Name);
		go.SetActive(false);
		set(go.AddComponent<T>());
		go.SetActive(true);
	}

	static void Camera()
	{
		Add<Camera>("Main Camera").gameObject.AddComponent<OrtoScaler>();
	}

	// What the tutorial and the rounds share: the suitcase, the hearts and the score.
	static void Field()
	{
		var suitcase = Add<SpriteRenderer>("Suitcase", null, 0, -4.5f).gameObject;
		suitcase.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
		suitcase.AddComponent<SuitcaseMover>();
		for (int i = 1; i <= 3; i++)
			Add<SpriteRenderer>("Life " + i, null, -10 + i, 5);
		Add<Text>("Score Text").text = "0";
	}

	static GameObject Item(string name, FallingType type, int amount, float gravityScale = 1)
	{
		// Unlike a Unity prefab, this template sits among the scene's objects. The asset flag
		// keeps it out of the hierarchy, so Find, Update and physics skip it, while its clones
		// take part.
		var go = new GameObject(name) { asset = true };
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
		go.AddComponent<BoxCollider2D>();
		var item = go.AddComponent<FallingItem>();
		item.type = type;
		item.amount = amount;
		return go;
	}

	static void Home()
	{
		var sound = Add<Toggle>("Sound Toggle");
		Add<Button>("Button Play");
		var home = Add<HomeController>("HomeController");
		sound.onValueChanged.AddListener(delegate { home.ToggleSound(); });
	}

	static void Tutorial()
	{
		Camera();
		Field();
		Add<SpriteRenderer>("Panel");
		for (int i = 1; i <= 4; i++)
			Add<SpriteRenderer>("tutor" + i);
		Controller<TutorialController>(tutorial =>
		{
			tutorial.bgm = new AudioClip("bgm tutorial");
			tutorial.money10 = Item("Money 10", FallingType.Money, 10);
			tutorial.money20 = Item("Money 20", FallingType.Money, 20);
			tutorial.money50 = Item("Money 50", FallingType.Money, 50);
			tutorial.gremlin = Item("Gremlin", FallingType.Gremlin, 0);
			tutorial.travel = Item("Travel Card", FallingType.TravelCard, 0);
			tutorial.other = Item("Random Object", FallingType.Random, 20);
		});
	}

	// A round loaded by name plays as its level, as the map sets it on the way there.
	static void Game(int level)
	{
		DataManager.nextLevel = level;
		Camera();
		Field();
		foreach (var text in new[] { "Time Text", "Target Text" })
			Add<Text>(text);
		Add<Button>("Pause Button");
		var mission = Make("Mission Panel");
		foreach (var text in new[] { "Level Text", "Mission Text", "Mission Text Bonus", "Mission Target Score Text", "Mission Target Time Text" })
			Add<Text>(text, mission);
		Add<Image>("Counter");
		var win = Make("Win Panel");
		foreach (var text in new[] { "Score Win Text", "Game Complete Text", "Level Completed" })
			Add<Text>(text, win);
		Add<SpriteRenderer>("Confetti", win);
		var pause = Make("Pause Panel");
		Add<Toggle>("Sound Toggle Pause", pause);
		Add<Button>("Play Button", pause);
		var lose = Make("Lose Panel");
		Add<Text>("Lose Text", lose);
		Add<Toggle>("Sound Toggle Lose", lose);

		// A round's items fall at the speed that the controller gives them, but for the travel card,
		// which it gives none; the bonus round drops money only.
		var items = new List<GameObject> { Item("Money 10", FallingType.Money, 10, 0), Item("Money 20", FallingType.Money, 20, 0), Item("Money 50", FallingType.Money, 50, 0) };
		if (level < 10)
			items.AddRange(new[] { Item("Random Object", FallingType.Random, 20, 0), Item("Gremlin", FallingType.Gremlin, 0, 0), Item("Travel Card", FallingType.TravelCard, 0, 0.2f) });
		Controller<GameController>(game =>
		{
			game.isFirstRound = level == 1;
			game.isBonusRound = level == 10;
			game.secondsDuration = 30;
			game.targetScore = level == 10 ? 0 : 50 + 10 * level;
			game.moneyObjectVelocity = 2;
			game.randomObjectVelocity = 2.5f;
			game.gremlinVelocity = 3;
			game.bgm = new AudioClip("bgm " + countries[level - 1]);
			game.items = items;
		});
	}

	static void Map()
	{
		Add<SpriteRenderer>("Line", null, 0, -7);
		var plane = Make("Plane");
		Add<SpriteRenderer>("Landing", plane);
		Add<SpriteRenderer>("Fly", plane);
		var pinsObject = Make("Pins");
		var waypoints = Make("Waypoints");
		for (int i = 0; i < 10; i++)
		{
			Add<SpriteRenderer>((i + 1).ToString(), pinsObject, pins[i, 0], pins[i, 1]);
			Add<SpriteRenderer>((i + 1) + "_inactive", pinsObject, pins[i, 0], pins[i, 1]);
			if (i == 9)
				break;
			var path = Make("path_" + (i + 1) + "_" + (i + 2), waypoints);
			Make("start", path, pins[i, 0], pins[i, 1]);
			Make("middle", path, (pins[i, 0] + pins[i + 1, 0]) / 2, (pins[i, 1] + pins[i + 1, 1]) / 2 + 1);
			Make("end", path, pins[i + 1, 0], pins[i + 1, 1]);
		}
		waypoints.AddComponent<WaypointManager>();
		Add<MapController>("MapController");
	}

	static void Form()
	{
		Add<InputField>("InputField Name");
		Add<InputField>("InputField Email");
		Add<Text>("Text Wrong");
		Add<Button>("Button Submit");
		Controller<FormController>(form =>
		{
			form.gameObject.AddComponent<BackButtonHandler>();
			form.correctSubmission = new AudioClip("correct submission");
			form.wrongSubmission = new AudioClip("wrong submission");
		});
	}

	static void Leaderboard(bool top5)
	{
		Add<Text>("Text Loading").text = "Loading...";
		if (!top5)
			Add<Text>("Text Your").text = "Your rank";
		Add<Text>("Text Top Rank").text = "Top rank";
		for (int i = 1; i <= (top5 ? 5 : 4); i++)
		{
			var panel = Make("Ranking Panel " + i);
			panel.AddComponent<Image>();
			foreach (var text in new[] { "Text Rank", "Text Name", "Text Score" })
				Add<Text>(text, panel);
			panel.AddComponent<RankingPanel>();
		}
		if (top5)
			Add<LeaderboardTop5Controller>("LeaderboardTop5Controller");
		else
			Add<LeaderboardController>("LeaderboardController");
	}
}
