// Stand-in for the Unity engine: the player loop. The host (the example program) adds scenes,
// runs frames, sets input and quits; the scripts see Unity's life cycle through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int activeScene = -1;
		static int pendingScene = -1;
		static bool building;
		static bool makingAssets;
		internal static List<GameObject> live = new List<GameObject>();
		static List<Object> toDestroy = new List<Object>();
		static List<(float time, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		static List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Adds a scene to the build settings; build creates its objects and wires their fields.</summary>
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Creates prefabs and other assets: never woken, never updated, kept across loads.</summary>
		public static void MakeAssets(Action make)
		{
			makingAssets = true;
			try { make(); } finally { makingAssets = false; }
		}

		public static IEnumerable<GameObject> Roots { get { return live.Where(g => g.transform.parent == null); } }

		internal static void Register(GameObject go)
		{
			if (makingAssets) go.asset = true; else live.Add(go);
		}

		internal static void LoadScene(int index) { pendingScene = index; }

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			if (pendingScene >= 0) LoadPendingScene();

			List<MonoBehaviour> behaviours = Running<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Runs(b))) { b.started = true; b.Call("Start"); }
			// Each frame only Start and Update are sent to scripts, unlike Unity, which also calls
			// FixedUpdate, LateUpdate, OnEnable and OnDisable, none of which this loop ever calls.
			foreach (MonoBehaviour b in behaviours.Where(b => b.started && Runs(b))) b.Call("Update");

			foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(invoke);
				if (!invoke.target.destroyed) invoke.target.Call(invoke.method);
			}
			foreach (Coroutine c in coroutines.Where(c => !c.endOfFrame && c.resumeTime <= Time.time).ToList()) Step(c);
			foreach (Animator a in Running<Animator>()) a.Step(Time.deltaTime);
			foreach (AudioSource s in Running<AudioSource>()) s.Step(Time.deltaTime);
			foreach (Coroutine c in coroutines.Where(c => c.endOfFrame).ToList()) Step(c);

			DestroyPending();
			Input.EndFrame();
		}

		/// <summary>Sends OnApplicationQuit to every running script.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Running<MonoBehaviour>()) b.Call("OnApplicationQuit");
		}

		static List<T> Running<T>() where T : Behaviour
		{
			return live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void LoadPendingScene()
		{
			foreach (GameObject go in live.Where(g => !g.transform.root.gameObject.persistent).ToList()) MarkDestroyed(go);
			live.RemoveAll(g => g.destroyed);
			activeScene = pendingScene;
			pendingScene = -1;
			int first = live.Count;
			building = true;
			try { scenes[activeScene].Value(); } finally { building = false; }
			foreach (GameObject go in live.Skip(first).ToList()) AwakeTree(go);
			// As in Unity, what the scene's Awake calls destroy is gone before any Start or Update.
			DestroyPending();
		}

		// Wakes the scripts of a live hierarchy that is active and not woken yet.
		internal static void AwakeTree(GameObject go)
		{
			if (building || go.asset || !go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				b.Call("Awake");
			}
			foreach (Transform child in go.transform) AwakeTree(child.gameObject);
		}

		internal static GameObject Clone(GameObject source)
		{
			var map = new Dictionary<Object, Object>();
			Copy(source, map);
			foreach (Object copy in map.Values) Remap(copy, map);
			GameObject root = (GameObject)map[source];
			root.transform.parentTransform = null;
			root.persistent = false;
			foreach (Object copy in map.Values)
			{
				if (copy is GameObject go) Register(go);
				if (copy is MonoBehaviour b) b.awoken = b.started = false;
			}
			foreach (Object copy in map.Values) if (copy is GameObject go) AwakeTree(go);
			return root;
		}

		static void Copy(GameObject source, Dictionary<Object, Object> map)
		{
			map[source] = source.ShallowCopy();
			((GameObject)map[source]).asset = false;
			foreach (Component c in source.components) map[c] = c.ShallowCopy();
			foreach (Transform child in source.transform.children) Copy(child.gameObject, map);
		}

		// References into the copied hierarchy point into the copy, as in Unity.
		static void Remap(Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(copy);
					if (value is Object o && map.ContainsKey(o)) f.SetValue(copy, map[o]);
					else if (value is System.Collections.IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
					{
						var copied = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
						foreach (object item in list) copied.Add(item is Object i && map.ContainsKey(i) ? map[i] : item);
						f.SetValue(copy, copied);
					}
				}
			}
		}

		internal static void Destroy(Object obj) { if (obj != null) toDestroy.Add(obj); }

		static void DestroyPending()
		{
			foreach (Object o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
		}

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				MarkDestroyed(go);
				live.RemoveAll(g => g.destroyed);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		internal static void Invoke(MonoBehaviour b, string methodName, float time)
		{
			invokes.Add((time, b, methodName));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => c.owner == (object)owner); }

		// Runs a coroutine to its next yield; it stops with its object.
		static void Step(Coroutine c)
		{
			bool more = false;
			if (!c.owner.destroyed && c.owner.gameObject.activeInHierarchy)
			{
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			if (!more) { coroutines.Remove(c); return; }
			object current = c.routine.Current;
			c.endOfFrame = current is WaitForEndOfFrame;
			c.resumeTime = Time.time + (current is WaitForSeconds w ? w.seconds : Time.deltaTime);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 540 by 960 pixels, unlike Unity, which reports the real screen or window size.
		/// </summary>
		public static int width { get { return 540; } }
		public static int height { get { return 960; } }
	}

	/// <summary>Mouse button 0 and any key, set by the host each frame.</summary>
	public static class Input
	{
		static bool mouseHeld, mouseDown, mouseUp, keyHeld, keyDown;
		public static Vector3 mousePosition;

		public static void SetMouse(Vector3 screenPosition, bool held)
		{
			mousePosition = new Vector3(screenPosition.x, screenPosition.y, 0);
			mouseDown = held && !mouseHeld;
			mouseUp = !held && mouseHeld;
			mouseHeld = held;
		}

		public static void SetKey(bool held)
		{
			keyDown = held && !keyHeld;
			keyHeld = held;
		}

		internal static void EndFrame() { mouseDown = mouseUp = keyDown = false; }

		/// <summary>
		/// Only button 0 is ever reported, unlike Unity, which also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool anyKey { get { return keyHeld || mouseHeld; } }
		public static bool anyKeyDown { get { return keyDown || mouseDown; } }
	}

	public static class Application
	{
		/// <summary>
		/// A fixed value that any script can overwrite, unlike Unity, where it is read-only and
		/// comes from the player settings.
		/// </summary>
		public static string version = "1.0";
	}

	public enum DeviceType { Desktop }

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// Always Desktop, unlike Unity, which reports the kind of device the game runs on, such as
		/// Handheld.
		/// </summary>
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static string deviceUniqueIdentifier
		{
			get { return System.IO.File.Exists("/etc/machine-id") ? System.IO.File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
	}

	/// <summary>Kept in a file (path) across runs, written on every change.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.json";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = System.IO.File.Exists(path) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(path)) : new Dictionary<string, string>();
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		static string Get(string key, char type)
		{
			string v;
			return Values.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
		}

		/// <summary>
		/// Private here, so scripts cannot call PlayerPrefs.Save, which Unity offers publicly;
		/// Unity also keeps prefs in the platform's own store, not in a JSON file.
		/// </summary>
		static void Save() { System.IO.File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(Values)); }
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static int GetInt(string key) { return int.Parse(Get(key, 'i') ?? "0"); }
		public static float GetFloat(string key) { return float.Parse(Get(key, 'f') ?? "0", System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return Get(key, 's') ?? string.Empty; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings { get { return Engine.scenes.Count; } }
		// Takes effect at the next frame, as in Unity.
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Engine.activeScene, name = Engine.activeScene < 0 ? string.Empty : Engine.scenes[Engine.activeScene].Key };
		}
	}

	public static class SceneUtility
	{
		public static string GetScenePathByBuildIndex(int buildIndex)
		{
			// Builds the path from the scene's name under a fixed Assets/Scenes folder, unlike
			// Unity, which returns the path set in the build settings.
			return buildIndex >= 0 && buildIndex < Engine.scenes.Count ? "Assets/Scenes/" + Engine.scenes[buildIndex].Key + ".unity" : string.Empty;
		}
	}
}
