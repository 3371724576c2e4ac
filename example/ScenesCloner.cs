/*
 * Builds the cloner scene: a ClonerPoints object at (0, 2) with two inactive templates, three
 * points two units apart, and its timing, removal and count fields.
 */
using Calretro.Game.Cloner;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Two inactive templates cloned at three points, less one, three rounds.</summary>
	static void Cloner ()
	{
		var cloner = Obj ("cloner", null, 0, 2).AddComponent<ClonerPoints> ();
		cloner.cloneObj = new [] { Obj ("coin", null, 0, 0, false), Obj ("crate", null, 0, 0, false) };
		cloner.clonePoints = new [] { new Vector2 (-2, 0), new Vector2 (0, 0), new Vector2 (2, 0) };
		cloner.liveTime = 1;
		cloner.repeatTime = 0.5f;
		cloner.repeatTimeOffsetRate = 0.5f;
		cloner.removeClonePoints = 1;
		cloner.maxCountClone = 3;
		cloner.startDelay = 0.5f;
		cloner.isWithoutRotation = true;
	}
}
