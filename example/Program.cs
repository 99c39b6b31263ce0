// The start: opens the game at a scene (Boot unless --scene says otherwise) for a build version
// (--version), then reads the player's commands until quit or the end of input.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "Boot";
		string version = "1.0";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--scene") scene = args[i + 1];
			if (args[i] == "--version") version = args[i + 1];
		}
		Console.WriteLine(Host.commands);
		Host.Start(scene, version, "PlayerPrefs.json");
		Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Host.Run(line)) return;
		}
		Host.Run("quit");
	}
}
