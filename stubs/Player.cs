// Stand-in for the Unity player, the host's part: it loads "home", then runs frames and passes on
// the commands typed on its input, one a line, until the input ends.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

internal static class Player
{
	static Player()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
	}

	static void Main()
	{
		Run("load home");
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line.Trim());
	}

	internal static void Run(string line)
	{
		var space = line.IndexOf(' ');
		var argument = space < 0 ? "" : line.Substring(space + 1);
		try
		{
			switch (space < 0 ? line : line.Substring(0, space))
			{
				case "load":
					SceneManager.LoadScene(argument);
					Engine.Step();
					break;
				case "click":
					var go = Find(argument);
					var toggle = go.GetComponent<Toggle>();
					if (toggle)
						toggle.isOn = !toggle.isOn;
					else
						go.GetComponent<Button>().onClick.Invoke();
					Engine.Step();
					break;
				case "type":
					var field = argument.Split('=', 2);
					Find(field[0]).GetComponent<InputField>().text = field[1];
					break;
				case "key":
					Input.keys.Add(Enum.Parse<KeyCode>(argument));
					Engine.Step();
					Input.keys.Clear();
					break;
				case "tap":
					var point = argument.Split(' ');
					Input.mousePosition = new Vector3(float.Parse(point[0]), float.Parse(point[1]));
					// A tap holds the button for one frame and releases on the next, where a real
					// press lasts as many frames as the finger stays down.
					Input.held = true;
					Engine.Step();
					Input.held = false;
					Input.released = true;
					Engine.Step();
					Input.released = false;
					break;
				case "wait":
					// Runs sixty frames per second asked for, back to back, instead of at
					// real-time pace as a Unity player would.
					for (int frames = (int)Math.Round(float.Parse(argument) * 60); frames > 0; frames--)
						Engine.Step();
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("commands: load NAME, click NAME, type NAME=TEXT, key CODE, tap X Y, wait SECONDS, show");
					break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine(line + ": " + e.Message);
		}
	}

	static GameObject Find(string name)
	{
		return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
	}

	static void Show()
	{
		foreach (var text in Engine.Live<Text>())
			if (text.enabled)
				Console.WriteLine(text.name + ": " + text.text);
		// Sprites within a unit of the camera's view, as the screen shows them.
		var corner = Camera.main ? Camera.main.ViewportToWorldPoint(new Vector3(1, 1)) : new Vector3(float.MaxValue, float.MaxValue);
		foreach (var sprite in Engine.Live<SpriteRenderer>())
		{
			var position = sprite.transform.position;
			if (sprite.enabled && Math.Abs(position.x) <= corner.x + 1 && Math.Abs(position.y) <= corner.y + 1)
				Console.WriteLine(string.Format("{0} at {1:0.##},{2:0.##}", sprite.name, position.x, position.y));
		}
	}
}
