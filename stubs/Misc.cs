// Stand-in for the Unity engine (not the engine): input, animator, GUI, resources, sound, logging,
// scene loading and the inspector attributes. Nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	/// <summary>Buttons, keys and axes by name, as the host sets them; "down" holds for the frame after a press.</summary>
	public static class Input
	{
		static Dictionary<string, float> values = new Dictionary<string, float> ();
		static HashSet<string> downs = new HashSet<string> ();

		internal static void Set (string name, float value)
		{
			if (value != 0 && GetAxis (name) == 0)
				downs.Add (name);
			values [name] = value;
		}

		internal static void EndFrame () { downs.Clear (); }

		internal static void Clear ()
		{
			values.Clear ();
			downs.Clear ();
		}

		/// <summary>
		/// A name that was never set reads 0 here; Unity throws for an axis or button not set up in
		/// its input settings.
		/// </summary>
		public static float GetAxis (string name) { return values.TryGetValue (name, out var v) ? v : 0; }
		public static bool GetButton (string name) { return GetAxis (name) != 0; }
		public static bool GetButtonDown (string name) { return downs.Contains (name); }
		public static bool GetKeyDown (KeyCode key) { return GetButtonDown (key.ToString ()); }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		string state = "";

		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out var v) && v; }

		/// <summary>The host moves the animator to a state, as its transitions would.</summary>
		public void Play (string stateName) { state = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo (state); }

		public override string ToString ()
		{
			return state + string.Concat (bools.Select (p => string.Format (" {0}={1}", p.Key, p.Value)));
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo (string state) { this.state = state; }

		public bool IsName (string name) { return state == name; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogFormat (string format, params object[] args) { Console.WriteLine (format, args); }
	}

	public static class Application
	{
		/// <summary>
		/// Only logs a line; Unity quits the player, and ignores the call in the editor.
		/// </summary>
		public static void Quit () { Debug.Log ("Application.Quit"); }
	}

	public class Texture : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>Loads from the Resources folder beside the program: text files as TextAsset, images as a Texture.</summary>
	public static class Resources
	{
		public static T Load<T> (string path) where T : Object
		{
			string file = Directory.EnumerateFiles (Path.Combine (AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault ();
			if (file == null)
				return null;
			Object o = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText (file) } : new Texture ();
			o.name = path;
			return o as T;
		}
	}

	/// <summary>Draws nothing: no renderer is rebuilt.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere (Vector3 center, float radius) { }
		public static void DrawWireSphere (Vector3 center, float radius) { }
		public static void DrawWireCube (Vector3 center, Vector3 size) { }
	}

	/// <summary>Immediate GUI without drawing: a button reports the click the host placed on it.</summary>
	public static class GUI
	{
		public delegate void WindowFunction (int id);

		internal static Vector2? click;
		static Vector2 origin;

		public static Color backgroundColor { get; set; }

		public static Rect Window (int id, Rect clientRect, WindowFunction func, string text)
		{
			Vector2 outer = origin;
			origin += clientRect.position;
			func (id);
			origin = outer;
			return clientRect;
		}

		public static bool Button (Rect position, string text)
		{
			if (click is Vector2 c && new Rect (position.x + origin.x, position.y + origin.y, position.width, position.height).Contains (c)) {
				click = null;
				return true;
			}
			return false;
		}

		public static void DrawTexture (Rect position, Texture image) { }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop; in Unity it turns false when a clip that does not loop
		/// ends.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}

	public class SpriteRenderer : Behaviour { }

	[AttributeUsage (AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute (string tooltip) { } }

	[AttributeUsage (AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>The scene changes at the end of the frame.</summary>
		public static void LoadScene (string sceneName) { Engine.pendingScene = sceneName; }

		public static Scene GetActiveScene () { return new Scene { name = Engine.sceneName }; }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }

		public GameObject currentSelectedGameObject { get; private set; }

		public void OnEnable () { current = this; }

		public void SetSelectedGameObject (GameObject selected) { currentSelectedGameObject = selected; }
	}
}
