// Stand-ins for the game's scenes.
using UnityEngine;

internal static class Scenes
{
	internal static void Build(string name)
	{
		Debug.Log("no scene named " + name);
	}
}
