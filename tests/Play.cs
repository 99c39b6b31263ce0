using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game's statics are shared, as in one Unity player: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the example's host, with its own save and log.</summary>
public static class Play
{
	public const string Left = "draw -2.4,1.5 -1,1.5 -1,3.5 -2.4,3.5";
	public const string Right = "draw 2.4,1.5 1,1.5 1,3.5 2.4,3.5";
	public static StringWriter Log;
	static string save;

	/// <summary>Launches the game; newSave false keeps the last launch's save.</summary>
	public static void Launch(string scene = "Boot", string version = "1.0", bool newSave = true)
	{
		if (newSave) save = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Log = new StringWriter();
		Console.SetOut(Log);
		Host.Start(scene, version, save);
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Host.Run(c);
	}

	public static string Scene { get { return SceneManager.GetActiveScene().name; } }
	public static GameObject Find(string name) { return Host.Find(name); }
	public static string Text(string name) { return Find(name).GetComponent<Text>().text; }
	public static string Sprite(string name) { return Find(name).GetComponent<Image>().sprite.name; }
	public static AvatarCharacter.CharacterState Avatar { get { return AvatarCharacter.instance.state; } }
}
