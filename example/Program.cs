/*
 * Runs the host for one scene: after checking the scene name it starts the scene, then reads
 * actions from standard input one line at a time and passes each to Engine or Scenes. After every
 * action it takes a Snapshot of all objects and prints only what differs from the previous one.
 * Blank lines and lines starting with # are skipped without a snapshot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: builds a scene, then reads the player's actions from standard input, one a line, and
/// prints what changed after each.
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		// Invariant culture makes float.Parse accept a dot and makes printed numbers use one,
		// whatever the machine's settings.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length != 1 || !Scenes.names.Contains (args [0])) {
			Console.Error.WriteLine ("usage: dotnet run --project example -- SCENE   (SCENE: {0})", string.Join (", ", Scenes.names));
			return 1;
		}
		Scenes.Start (args [0]);
		var before = Snapshot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w [0].StartsWith ("#"))
				continue;
			Console.WriteLine ("> " + line.Trim ());
			switch (w [0]) {
			case "run":
				Engine.Run (int.Parse (w [1]));
				break;
			case "press":
				// Without a value the input is pressed fully, at 1.
				Engine.SetInput (w [1], w.Length > 2 ? float.Parse (w [2]) : 1);
				break;
			case "release":
				Engine.SetInput (w [1], 0);
				break;
			case "click":
				Scenes.Click (w [1], w [2], w.Length > 3 ? w [3] : null);
				break;
			case "state":
				Scenes.Find (w [1]).GetComponent<Animator> ().Play (w [2]);
				break;
			case "move":
				Scenes.Find (w [1]).transform.position = new Vector3 (float.Parse (w [2]), float.Parse (w [3]));
				break;
			case "gui":
				Engine.Click (float.Parse (w [1]), float.Parse (w [2]));
				Engine.Run (1);
				break;
			case "show":
				Console.Write (Scenes.Show ());
				break;
			default:
				Console.WriteLine ("unknown action: " + w [0]);
				break;
			}
			var after = Snapshot ();
			// A changed value prints as old -> new, and a key new since the last snapshot prints
			// only its value.
			foreach (var p in after.Where (p => !before.ContainsKey (p.Key) || before [p.Key] != p.Value))
				Console.WriteLine ("  {0}: {1}{2}", p.Key, before.ContainsKey (p.Key) ? before [p.Key] + " -> " : "", p.Value);
			// Only removed keys with no slash, which are roots, print as gone, so the children of
			// a removed object are not listed one by one.
			foreach (var key in before.Keys.Where (k => !after.ContainsKey (k) && !k.Contains ("/")))
				Console.WriteLine ("  {0}: gone", key);
			before = after;
		}
		return 0;
	}

	/// <summary>Each object's path with its active flag and text.</summary>
	static Dictionary<string, string> Snapshot ()
	{
		var shot = new Dictionary<string, string> ();
		foreach (var g in Engine.Objects) {
			string key = Scenes.Path (g);
			// A repeated path gets #2, #3 and so on, in Engine.Objects order: three roots named
			// coin give coin, coin #2 and coin #3.
			for (int i = 2; shot.ContainsKey (key); i++)
				key = Scenes.Path (g) + " #" + i;
			shot [key] = Scenes.Describe (g);
		}
		return shot;
	}
}
