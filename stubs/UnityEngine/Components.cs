// Stand-in for the Unity engine: camera, renderers, collider, animator and audio. Nothing is drawn
// or heard; each keeps the state the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Engine.live.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		// An orthographic camera: orthographicSize is half the screen's height in world units.
		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width * 0.5f) * UnitsPerPixel, c.y + (p.y - Screen.height * 0.5f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width * 0.5f, (p.y - c.y) / UnitsPerPixel + Screen.height * 0.5f, p.z - c.z);
		}
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	/// <summary>Art is a blank placeholder: a sprite is only its name.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		Material instance;
		// Like Unity, the first read gives the renderer its own copy of the shared material.
		public Material material
		{
			get { if (instance == null) instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial); return instance; }
			set { instance = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public string sortingLayerName = "Default";
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		public int positionCount
		{
			get { return positions.Length; }
			set { System.Array.Resize(ref positions, value); }
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
		public int GetPositions(Vector3[] result)
		{
			int n = System.Math.Min(result.Length, positions.Length);
			System.Array.Copy(positions, result, n);
			return n;
		}
	}

	public class Collider2D : Behaviour { }

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		public Vector2[] GetPath(int index) { return (Vector2[])points.Clone(); }

		// Even-odd test against the path, placed at the object's position.
		public bool OverlapPoint(Vector2 point)
		{
			point = point - (Vector2)transform.position;
			bool inside = false;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
			{
				Vector2 a = points[i], b = points[j];
				if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
			}
			return inside;
		}
	}

	/// <summary>
	/// An animator controller as plain data: triggers lead to states; a state with a length ends
	/// after it, calls its end event on the object's scripts and goes on to its next state.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public string defaultState;
		public Dictionary<string, string> triggers = new Dictionary<string, string>();
		public Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
	}

	public class AnimatorState
	{
		public float length;
		public string next;
		public string endEvent;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		string state;
		float stateTime;
		string trigger;

		string State { get { return state ?? runtimeAnimatorController?.defaultState; } }

		public void SetTrigger(string name) { trigger = name; }
		public void Play(string stateName) { state = stateName; stateTime = 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = State }; }

		internal void Step(float deltaTime)
		{
			if (runtimeAnimatorController == null) return;
			string target;
			if (trigger != null && runtimeAnimatorController.triggers.TryGetValue(trigger, out target))
			{
				trigger = null;
				Play(target);
				return;
			}
			AnimatorState current;
			if (!runtimeAnimatorController.states.TryGetValue(State ?? string.Empty, out current) || current.length <= 0) return;
			stateTime += deltaTime;
			if (stateTime < current.length) return;
			if (current.next != null) Play(current.next);
			if (current.endEvent != null)
				foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>()) b.Call(current.endEvent);
		}
	}

	/// <summary>A blank placeholder clip of a given length.</summary>
	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples * 1f / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool mute;
		bool playing;
		float playTime;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; playTime = 0; }
		public void Stop() { playing = false; }

		internal void Step(float deltaTime)
		{
			if (!playing || loop) return;
			playTime += deltaTime * Mathf.Abs(pitch);
			if (playTime >= clip.length) playing = false;
		}
	}
}
