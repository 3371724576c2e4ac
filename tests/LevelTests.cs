/*
 * Plays the level-end and pause flows through Host and Scenes: animator states are set with State
 * instead of letting animations run, buttons are pressed with Scenes.Click, and scene loads are
 * read back from Host.loads. ReachTheExit is the shared setup for the completed-level tests and
 * leaves the completed screen waiting for a choice.
 */
using Calretro.Game.Adverts;
using Calretro.Game.Gui.MobileGUI.Level.Pause;
using Calretro.Game.SaveDatas.Map;
using Calretro.Game.Units.Player;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LevelTests
{
	static void State (string path, string state)
	{
		Scenes.Find (path).GetComponent<Animator> ().Play (state);
	}

	/// <summary>The player reaches the exit and the completed screen comes to its waiting state.</summary>
	static void ReachTheExit ()
	{
		Host.Start ("completed");
		Scenes.Find ("guy").transform.position = new Vector3 (10, 0);
		Engine.Run (2);
		Assert.True (Scenes.Find ("completed").GetComponent<Animator> ().GetBool ("Guy_Completed"));
		// Playing the wait state takes the place of the fade animation reaching its end.
		State ("completed", "Fade_complete_wait");
		Engine.Run (3);
	}

	[Fact]
	public void ALivingPlayerAtTheExitCompletesTheLevelAndContinueGoesToTheNextOne ()
	{
		int ads = AdvertAdmob.instance.interstitialsRequested;
		ReachTheExit ();
		// One interstitial must be requested while the completed screen shows, and the virtual
		// jump button must be hidden.
		Engine.Run (10);
		Assert.Equal (ads + 1, AdvertAdmob.instance.interstitialsRequested);
		Assert.False (Scenes.Find ("vcontrol/jump").activeSelf);
		Scenes.Click ("completed", "OnButtonContinue", null);
		Engine.Run (5);
		Assert.Contains ("completed", MapManager.instance.finishedLevels);
		// The level is marked finished when Continue is pressed, but nothing loads until the
		// fade-out state is reached.
		Assert.Empty (Host.loads);
		State ("completed", "Fade_complete_out");
		Engine.Run (2);
		Assert.Equal (new [] { "level2" }, Host.loads);
	}

	[Fact]
	public void MenuWinsWhenMenuAndNextComeInTheSameFrame ()
	{
		ReachTheExit ();
		// Both buttons go down in the same frame; the menu load must win and the level must not be
		// marked finished.
		Engine.SetInput ("J1A", 1);
		Engine.SetInput ("J1B", 1);
		Engine.Run (2);
		State ("completed", "Fade_complete_out");
		Engine.Run (3);
		Assert.Equal (new [] { "menu" }, Host.loads);
		Assert.DoesNotContain ("completed", MapManager.instance.finishedLevels);
	}

	[Fact]
	public void PausePausesTimeAndSoundAndContinueExitRestartAndFastRestartLeaveIt ()
	{
		Host.Start ("pause");
		State ("pause", "Idle");
		Scenes.Click ("pause", "OnButtonPause", null);
		// Pausing stops time and audio, shows the stripe and selects the button named C.
		Engine.Run (5);
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause);
		Assert.True (Scenes.Find ("stripe").activeSelf);
		Assert.Equal ("C", EventSystem.current.currentSelectedGameObject.name);
		Scenes.Click ("pause", "OnButtonContinue", null);
		Engine.Run (3);
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause);
		Assert.False (Scenes.Find ("stripe").activeSelf);
		Host.Tap ("Escape", 5);
		Assert.Equal (0, Time.timeScale);
		// Restart loads this scene again only once Fade_exit is reached, and time runs again.
		Scenes.Click ("pause", "OnButtonRestart", null);
		Engine.Run (3);
		State ("pause", "Fade_exit");
		Engine.Run (2);
		Assert.Equal (new [] { "pause" }, Host.loads);
		Assert.Equal (1, Time.timeScale);
		State ("pause", "Idle");
		Scenes.Click ("pause", "OnButtonPause", null);
		Engine.Run (5);
		Scenes.Click ("pause", "OnButtonMenu", null);
		Engine.Run (3);
		State ("pause", "Fade_exit");
		Engine.Run (2);
		Assert.Equal (new [] { "pause", "menu" }, Host.loads);
		Host.Start ("pause");
		// The fast restart uses the fade named by the third argument and reloads once that fade
		// reaches Fade_wait; loads holds just this one entry because Host.Start empties it.
		Scenes.Click ("pause", "OnFastButtonRestart", "fade_die");
		Engine.Run (10);
		State ("fade_die", "Fade_wait");
		Engine.Run (5);
		Assert.Equal (new [] { "pause" }, Host.loads);
	}

	[Fact]
	public void PauseIsRefusedWhileLockedInTheOpeningFadeOrWithNoPlayerAlive ()
	{
		Host.Start ("pause");
		var pause = Scenes.Find ("pause").GetComponent<PauseUI> ();
		// Before the opening animation reaches Idle, Escape must not pause.
		Host.Tap ("Escape", 5);
		Assert.False (Scenes.Find ("stripe").activeSelf);
		State ("pause", "Idle");
		pause.lockPause = true;
		Host.Tap ("Escape", 5);
		Assert.False (Scenes.Find ("stripe").activeSelf);
		pause.lockPause = false;
		// With the only player dead, Escape is refused as well and time keeps running.
		Scenes.Find ("guy").GetComponent<Guy> ().Kill ();
		Host.Tap ("Escape", 5);
		Assert.False (Scenes.Find ("stripe").activeSelf);
		Assert.Equal (1, Time.timeScale);
	}
}
