using Calretro.Game.Adverts;
using Calretro.Game.Gui.MobileGUI.Level.Completed;
using Calretro.Game.Gui.MobileGUI.Level.Pause;
using Calretro.Game.Inputs.VControl;
using Calretro.Game.SaveDatas.Map;
using Calretro.Game.Units.Teleports;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Scenes
{
	static void Controls ()
	{
		var controls = Obj ("vcontrol");
		foreach (var button in new [] { "left", "right", "jump" })
			Obj (button, controls);
		controls.AddComponent<VControl> ();
	}

	/// <summary>A level's end: the player, the exit to its right, the completed screen, the on-screen controls, the map.</summary>
	static void Completed ()
	{
		Obj ("completed").AddComponent<Animator> ();
		Find ("completed").AddComponent<CompletedUI> ();
		var exit = Obj ("Exit", null, 10, 0).AddComponent<TeleBetweenLevels> ();
		exit.nextSceneName = "level2";
		exit.trigger.size = new Vector2 (2, 2);
		Player ("guy", 0, 0);
		Controls ();
		Obj ("map").AddComponent<MapManager> ();
		extra = () => string.Format ("ads requested: {0}; levels finished: {1}\n",
			AdvertAdmob.instance.interstitialsRequested, string.Join (", ", MapManager.instance.finishedLevels));
	}

	/// <summary>A level with the pause screen (its animator in the opening fade), the death screen's fade, a player and the on-screen controls.</summary>
	static void Pause ()
	{
		var pause = Obj ("pause");
		pause.AddComponent<Animator> ().Play ("Fade_start");
		var stripe = Obj ("stripe", pause, 0, 0, false);
		foreach (var button in new [] { "C", "R", "M" })
			Obj (button, stripe);
		pause.AddComponent<PauseUI> ();
		var events = Obj ("events").AddComponent<EventSystem> ();
		Obj ("fade_die").AddComponent<Animator> ();
		Player ("guy", 0, 0);
		Controls ();
		extra = () => string.Format ("time scale {0}; sound paused {1}; selected {2}\n", Time.timeScale, AudioListener.pause,
			events.currentSelectedGameObject ? events.currentSelectedGameObject.name : "none");
	}
}
