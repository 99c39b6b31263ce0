// Does Unity's part for the game: starts it from a scene, runs frames of 1/60 s, feeds mouse and key
// input and carries out the player's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Each simulated frame advances the engine by this step; "wait" turns seconds into a count of
	/// these frames and Start's 30 frames make half a second.
	/// </summary>
	public const float frameTime = 1f / 60;
	/// <summary>
	/// Printed by Program at start-up and by Run for any word it does not know.
	/// </summary>
	public const string commands = "commands: look [NAME], click NAME, draw X,Y X,Y ..., key, wait SECONDS, scene NAME, quit";

	/// <summary>
	/// Maps every settable static field to the value it held on the first Start; stays null until
	/// that first call.
	/// </summary>
	static Dictionary<FieldInfo, object> firstValues;

	/// <summary>
	/// Starts the game afresh, as Unity's domain reload does: the statics of the game, the engine and
	/// the scenes get back their first values, then the first scene opens and runs half a second.
	/// </summary>
	public static void Start(string scene, string version, string playerPrefsPath)
	{
		// Runs before anything below, so the player-prefs path, version and registered scenes set
		// afterwards are not put back by it.
		ResetStatics();
		PlayerPrefs.path = playerPrefsPath;
		Application.version = version;
		// Registering comes before the lookup because SceneIndex searches the scenes in build
		// settings.
		Scenes.Register();
		// An unknown name gives index 0, so the first scene Register adds opens instead.
		SceneManager.LoadScene(SceneIndex(scene));
		Frames(30);
	}

	// The first call records the values the statics start with; later calls put them back, each
	// collection as a new empty one.
	static void ResetStatics()
	{
		if (firstValues == null)
		{
			// Reads statics from the assemblies of MasterFlow, GameObject and Scenes. Open generic
			// types are skipped because their static fields cannot be read. Host is left out so
			// this table is neither recorded nor overwritten. Const and readonly fields are
			// skipped, so arrays such as Scenes.characterNames are never reassigned.
			firstValues = new[] { typeof(MasterFlow).Assembly, typeof(GameObject).Assembly, typeof(Scenes).Assembly }
				.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters && t != typeof(Host))
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
			// On the first call the values are the current ones, so there is nothing to restore.
			return;
		}
		// A non-array collection is replaced by a new empty instance of its type, so a list filled
		// in one run starts empty in the next. Any other value, arrays included, is set back to
		// the recorded object itself, and a recorded null stays null.
		foreach (KeyValuePair<FieldInfo, object> first in firstValues)
			first.Key.SetValue(null, first.Value is System.Collections.ICollection && !(first.Value is Array) ? Activator.CreateInstance(first.Value.GetType()) : first.Value);
	}

	public static int SceneIndex(string name)
	{
		// FirstOrDefault over int build indexes gives 0 when no scene has the name, and also when
		// the match is scene 0.
		return Enumerable.Range(0, SceneManager.sceneCountInBuildSettings).FirstOrDefault(i => MasterFlow.GetSceneNameByIndex(i) == name);
	}

	public static void Frames(int count)
	{
		// A count of zero or less runs no frame.
		for (int i = 0; i < count; i++) Engine.Frame(frameTime);
	}

	/// <summary>Carries out one typed command; false once the player quits.</summary>
	public static bool Run(string line)
	{
		// Splits only at the first space: "draw 1,2 3,4" gives "draw" and "1,2 3,4". A blank line
		// gives the single word "", which the empty case ignores.
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		// Kept so any command that changes the scene, including a click, is reported afterwards.
		string before = SceneManager.GetActiveScene().name;
		switch (words[0])
		{
			case "look": Look(arg); break;
			case "click": Click(arg); break;
			case "draw": Draw(arg); break;
			// The key is held for one frame and released for one, so the game sees both edges.
			case "key":
				Input.SetKey(true);
				Frames(1);
				Input.SetKey(false);
				Frames(1);
				break;
			// Seconds become frames, rounded up after taking off 0.01 to absorb float error. "0.5"
			// gives about 30.0000 − 0.01 → 30 frames rather than 31. "0.02" gives 1.2 − 0.01 → 2
			// frames. Parsing uses the invariant culture, so the decimal mark is '.'.
			case "wait": Frames(Mathf.CeilToInt(float.Parse(arg, CultureInfo.InvariantCulture) / frameTime - 0.01f)); break;
			case "scene":
				SceneManager.LoadScene(SceneIndex(arg));
				Frames(1);
				break;
			case "quit":
				Engine.Quit();
				// False stops Program's read loop.
				return false;
			case "": break;
			default: Console.WriteLine(commands); break;
		}
		string after = SceneManager.GetActiveScene().name;
		if (after != before) Console.WriteLine("scene: " + after);
		return true;
	}

	/// <summary>The active objects, depth first: the ones kept across loads, then the scene's.</summary>
	public static IEnumerable<GameObject> Active(GameObject under = null)
	{
		// With no root given, the walk starts from every engine root; otherwise it starts from the
		// one object passed in.
		IEnumerable<GameObject> roots = under == null ? Engine.Roots : new[] { under };
		// The active check repeats at every level, so an inactive object hides itself and its
		// whole subtree. An inactive `under` yields nothing.
		foreach (GameObject go in roots.Where(g => g.activeInHierarchy))
		{
			yield return go;
			// Enumerating a Transform visits its direct children, so recursion gives depth-first
			// order.
			foreach (Transform child in go.transform)
				foreach (GameObject d in Active(child.gameObject)) yield return d;
		}
	}

	/// <summary>
	/// With duplicate names, the first object in depth-first order wins; returns null when none is
	/// active.
	/// </summary>
	public static GameObject Find(string name) { return Active().FirstOrDefault(g => g.name == name); }

	static void Click(string name)
	{
		// Objects of that name without an enabled Button are passed over, so a same-named label
		// does not hide a real button found later.
		Button button = Active().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled);
		if (button == null)
		{
			Console.WriteLine("no button " + name + " here");
			return;
		}
		// Listeners are called directly, with no mouse position. One frame then lets their effects
		// run.
		button.onClick.Invoke();
		Frames(1);
	}

	/// <summary>A mouse stroke through world points, one frame a point, then the release.</summary>
	static void Draw(string arg)
	{
		// Draw needs the MainCamera-tagged camera for projection; Boot builds none.
		if (Camera.main == null)
		{
			Console.WriteLine("nothing to draw on here");
			return;
		}
		// Holds the last point, so the release happens where the stroke ended. With no points
		// given, the release happens at screen (0,0).
		Vector3 screen = Vector3.zero;
		foreach (string point in arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			// "1.5,-2" parses to [1.5, -2]; the numbers are world x and y at z = 0.
			float[] xy = point.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			screen = Camera.main.WorldToScreenPoint(new Vector3(xy[0], xy[1], 0));
			Input.SetMouse(screen, true);
			Frames(1);
		}
		// Two frames after the release let the game finish handling the stroke.
		Input.SetMouse(screen, false);
		Frames(2);
	}

	static void Look(string name)
	{
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + (name == string.Empty ? string.Empty : ", under " + name));
		GameObject under = name == string.Empty ? null : Find(name);
		if (name != string.Empty && under == null)
		{
			Console.WriteLine("nothing active is called " + name);
			return;
		}
		foreach (GameObject go in Active(under))
		{
			int depth = 0;
			// Counts steps up to `under`, or up to the scene root when `under` is null. With no
			// root given, a root object counts 1 and the decrement makes it 0, so its child is 1.
			// With `under` given, `under` is 0 and its children are 1.
			for (Transform t = go.transform; t != (under == null ? null : under.transform); t = t.parent) depth++;
			if (under == null) depth--;
			Console.WriteLine(new string(' ', depth * 2) + go.name + Describe(go));
		}
	}

	/// <summary>What a player sees of an object.</summary>
	public static string Describe(GameObject go)
	{
		// The z coordinate is dropped.
		var parts = new List<string> { "at " + (Vector2)go.transform.position };
		Vector3 scale = go.transform.localScale;
		// Only x is shown, formatted "0.##": 0.5 → "0.5", 1.333 → "1.33".
		if (scale != Vector3.one) parts.Add("scale " + scale.x.ToString("0.##"));
		// Rounded to whole degrees.
		if (go.transform.eulerAngles.z != 0) parts.Add("angle " + go.transform.eulerAngles.z.ToString("0"));
		// Each component adds at most one part. Later checks overwrite `seen`, so their order
		// decides what shows: an enabled Image gives its sprite plus any non-white colour, and a
		// disabled Graphic stays "hidden".
		foreach (Component c in go.GetComponents<Component>())
		{
			Graphic g = c as Graphic;
			string seen = g != null && !g.enabled ? "hidden" : null;
			if (c is Text text && text.enabled) seen = "\"" + text.text.Replace("\n", "\\n") + "\"";
			if (c is Image image && image.enabled) seen = "sprite " + (image.sprite == null ? "none" : image.sprite.name);
			// For an enabled Graphic that is neither Text nor Image, `seen` is still null here,
			// and the concatenation leaves just the colour.
			if (g != null && g.enabled && g.color != Color.white) seen += " " + g.color;
			if (c is SpriteRenderer sr) seen = "sprite " + (sr.sprite == null ? "none" : sr.sprite.name) + (sr.color == Color.white ? string.Empty : " " + sr.color);
			if (c is LineRenderer lr) seen = "line of " + lr.positionCount + " points " + lr.material.color;
			if (c is Button b && !b.enabled) seen = "button off";
			if (c is AvatarCharacter avatar) seen = "avatar " + avatar.state;
			if (c is Floater floater) seen = floater.isOkay ? "box okay" : "box dry";
			if (c is Ball) seen = "water";
			if (c is Camera cam) seen = "camera size " + cam.orthographicSize.ToString("0.##");
			if (c is Canvas canvas) seen = "drawing order " + canvas.sortingOrder;
			if (seen != null) parts.Add(seen);
		}
		AudioSource[] sources = go.GetComponents<AudioSource>();
		if (sources.Length > 0)
		{
			// Any object with an AudioSource reports the global music and effects mute state,
			// taken from MasterFlow's theme source and its first effect source.
			parts.Add("music " + (MasterFlow.themeMusic.mute ? "muted" : "on") + ", effects " + (MasterFlow.audioSources[0].mute ? "muted" : "on"));
			// Lists only clips that can be heard: playing, volume above 0.01 and not muted.
			parts.Add("playing: " + string.Join(" ", sources.Where(s => s.isPlaying && s.volume > 0.01f && !s.mute).Select(s => s.clip.name)));
		}
		// For example " - at (0.00, 1.00), scale 0.5, sprite box".
		return " - " + string.Join(", ", parts);
	}

}
