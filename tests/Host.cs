using System.Collections.Generic;
using UnityEngine;

/// <summary>Starts a scene as the host does, recording the scenes loaded after it, and taps inputs.</summary>
static class Host
{
	public static List<string> loads;

	public static void Start (string scene)
	{
		Scenes.Start (scene);
		loads = new List<string> ();
		var build = Engine.sceneBuilder;
		Engine.sceneBuilder = name => { loads.Add (name); build (name); };
		Engine.Run (1);
	}

	/// <summary>Presses an input for a frame, releases it, and runs on.</summary>
	public static void Tap (string input, int frames = 30)
	{
		Engine.SetInput (input, 1);
		Engine.Run (1);
		Engine.SetInput (input, 0);
		Engine.Run (frames);
	}
}
