/*
 * Builds the host's scenes and lets the host reach their objects. Start resets the engine and
 * hands it Build, which clears extra and runs the builder for the scene name. Find, Path and
 * Describe work on slash-joined parent paths, Click calls a component method by reflection, and
 * Show prints the hierarchy followed by extra.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calretro.Game;
using Calretro.Game.Units.Player;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scenes: each builder makes a scene's objects with the children and fields the code
/// looks up, as a scene file would.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// menu and lobby share one builder, so both names build the same scene.
	/// </summary>
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> {
		{ "cloner", Cloner },
		{ "tree", Tree },
		{ "boss", Boss },
		{ "menu", Menus },
		{ "lobby", Menus },
		{ "level", Level },
		{ "completed", Completed },
		{ "pause", Pause },
		{ "shop", Shop },
		{ "crates", Crates },
		{ "coins", Coins },
	};

	/// <summary>Lines of the scene's own state that show prints after the objects.</summary>
	static Func<string> extra;

	public static IEnumerable<string> names { get { return builders.Keys; } }

	public static void Start (string scene)
	{
		Engine.Reset ();
		Engine.sceneBuilder = Build;
		Engine.LoadScene (scene);
	}

	static void Build (string scene)
	{
		Console.WriteLine ("scene loaded: " + scene);
		// Cleared first, so a scene whose builder sets no extra does not print the previous
		// scene's lines.
		extra = null;
		if (builders.TryGetValue (scene, out var build))
			build ();
	}

	public static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		var g = new GameObject (name);
		if (parent != null)
			g.transform.parent = parent.transform;
		// Set after parenting, so x and y are relative to the parent.
		g.transform.localPosition = new Vector3 (x, y);
		g.SetActive (active);
		return g;
	}

	/// <summary>A player on the player layer, tagged Player, with a collider.</summary>
	public static Guy Player (string name, float x, float y, int number = 1)
	{
		var g = Obj (name, null, x, y);
		g.tag = "Player";
		g.layer = LayersManager.LAYER_PLAYER;
		g.AddComponent<BoxCollider2D> ();
		var guy = g.AddComponent<Guy> ();
		guy.playerNumber = number;
		return guy;
	}

	public static GameObject Find (string path)
	{
		// Matches a full path, or any path that ends with / followed by the given one, so play
		// finds main/play; when several match, the first in Engine.Objects wins.
		return Engine.Objects.FirstOrDefault (g => Path (g) == path || Path (g).EndsWith ("/" + path))
			?? throw new ArgumentException ("no object " + path);
	}

	public static string Path (GameObject g)
	{
		return g.transform.parent == null ? g.name : Path (g.transform.parent.gameObject) + "/" + g.name;
	}

	public static string Describe (GameObject g)
	{
		string s = g.activeSelf ? "on" : "off";
		// Only roots show their position, cut to x and y.
		if (g.transform.parent == null)
			s += " " + (Vector2)g.transform.position;
		if (g.GetComponent<Text> () is Text t)
			s += " \"" + t.text + "\"";
		if (g.GetComponent<SpriteRenderer> () is SpriteRenderer r && !r.enabled)
			s += " (sprite hidden)";
		if (g.GetComponent<Animator> () is Animator a)
			s += " [" + a + "]";
		return s;
	}

	/// <summary>A UI button's click: calls the object's method, with its argument (a name stands for that object).</summary>
	public static void Click (string path, string method, string arg)
	{
		foreach (var c in Find (path).GetComponents<MonoBehaviour> ()) {
			var m = c.GetType ().GetMethod (method);
			if (m == null)
				continue;
			var p = m.GetParameters ();
			// A string parameter takes the word as given and an int parameter its parsed value;
			// for any other type the word is read as an object path, and that object's first
			// component of the parameter type is passed.
			object value = p.Length == 0 ? null : p [0].ParameterType == typeof(string) ? arg
				: p [0].ParameterType == typeof(int) ? int.Parse (arg)
				: Find (arg).GetComponents<Component> ().First (p [0].ParameterType.IsInstanceOfType);
			// Only the first component with a public method of that name is called, and GetMethod
			// throws when the name is overloaded.
			m.Invoke (c, p.Length == 0 ? null : new [] { value });
			return;
		}
		throw new ArgumentException ("no method " + method + " on " + path);
	}

	public static string Show ()
	{
		var sb = new StringBuilder ();
		foreach (var g in Engine.Objects.Where (g => g.transform.parent == null))
			Tree (sb, g, 0);
		if (extra != null)
			sb.Append (extra ());
		return sb.ToString ();
	}

	static void Tree (StringBuilder sb, GameObject g, int depth)
	{
		sb.Append (' ', 2 * depth).AppendLine (g.name + ": " + Describe (g));
		foreach (Transform child in g.transform)
			Tree (sb, child.gameObject, depth + 1);
	}
}
