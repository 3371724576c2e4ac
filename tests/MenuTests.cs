/*
 * Drives the main menu and the co-op lobby. Open reads whether a Menu is open, and Slots lists the
 * three lobby slots as the device name of each joined player or "-" for an empty one. Players join
 * and leave by tapping keys through Host.Tap, for example J2Jump joins the second joypad as "J2"
 * and KThrow makes the keyboard player leave, and scene loads are read from Host.loads.
 */
using MyExtends;
using System.Linq;
using Calretro.Game.Gui;
using Calretro.Game.Gui.CoOp;
using Calretro.Game.Units.Player;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests
{
	static bool Open (string menu)
	{
		return Scenes.Find (menu).GetComponent<Menu> ().IsOpen;
	}

	static string[] Slots ()
	{
		return Scenes.Find ("players").GetComponent<CoOpPlayers> ().players.Select (p => p.isEmpty ? "-" : p.control.device).ToArray ();
	}

	[Fact]
	public void MenusOpenGoBackReselectAndLoadTheSceneOnceAfterTheFade ()
	{
		Host.Start ("menu");
		Assert.True (Open ("main"));
		Assert.Equal ("play", EventSystem.current.currentSelectedGameObject.name);
		Scenes.Click ("manager", "ShowMenu", "options");
		// Selecting sound in options tests that Back restores the main menu's own selection, play,
		// instead of keeping this one.
		EventSystem.current.SetSelectedGameObject (Scenes.Find ("sound"));
		Assert.False (Open ("main"));
		Assert.True (Open ("options"));
		MenuManager.instance.Back ();
		Assert.True (Open ("main"));
		Assert.False (Open ("options"));
		Assert.Equal ("play", EventSystem.current.currentSelectedGameObject.name);
		MenuManager.instance.LoadScene ("level");
		// Two LoadScene calls must still give one load, only after FADE_IN_menu reaches its on
		// state, and the music must stop meanwhile.
		MenuManager.instance.LoadScene ("level");
		Engine.Run (60);
		Assert.Empty (Host.loads);
		Assert.False (Scenes.Find ("music").GetComponent<AudioSource> ().isPlaying);
		Scenes.Find ("FADE_IN_menu").GetComponent<Animator> ().Play ("fade_in_menu_on");
		Engine.Run (60);
		Assert.Equal (new [] { "level" }, Host.loads);
	}

	[Fact]
	public void BackNeverPassesTheFirstMenuNorRunsUnderLockBack ()
	{
		Host.Start ("menu");
		MenuManager.instance.Back ();
		Assert.True (Open ("main"));
		MenuManager.instance.ShowMenu (Scenes.Find ("options").GetComponent<Menu> ());
		// While lockBack is set, Back leaves options open.
		MenuManager.instance.lockBack = true;
		MenuManager.instance.Back ();
		Assert.True (Open ("options"));
		MenuManager.instance.lockBack = false;
		MenuManager.instance.Back ();
		Assert.True (Open ("main"));
	}

	[Fact]
	public void PlayersJoinWithTheirOwnPortraitsLeaveAndTakeTheirSlotsIntoTheLevel ()
	{
		Host.Start ("lobby");
		Scenes.Click ("manager", "ShowMenu", "coop");
		Engine.Run (3);
		// With nobody joined, the keyboard's back leaves the lobby for the main menu.
		Host.Tap ("KBack");
		Assert.True (Open ("main"));
		Assert.False (Open ("coop"));
		Scenes.Click ("manager", "ShowMenu", "coop");
		Engine.Run (3);
		Host.Tap ("J2Jump");
		Host.Tap ("KJump");
		Host.Tap ("J1Jump");
		// Slots fill in order of joining, and the three instanceIDs differ, one portrait per
		// player.
		Assert.Equal (new [] { "J2", "K", "J1" }, Slots ());
		var players = Scenes.Find ("players").GetComponent<CoOpPlayers> ().players;
		Assert.Equal (3, players.Select (p => p.instanceID).Distinct ().Count ());
		int j1Portrait = players [2].instanceID;
		// Back does nothing while someone is ready.
		Host.Tap ("KBack");
		Assert.True (Open ("coop"));
		// K leaving from slot 1 moves J1 up into it with the same portrait id and empties the last
		// slot.
		Host.Tap ("KThrow");
		Assert.Equal (new [] { "J2", "J1", "-" }, Slots ());
		Assert.Equal (j1Portrait, players [1].instanceID);
		Scenes.Click ("players", "OnLevelSelected", "level");
		Engine.Run (2);
		Assert.Equal (new [] { "level" }, Host.loads);
		// In the level guy1 and guy2 take the joined controls in slot order and guy2 keeps J1's
		// portrait, while guy3, from the empty slot, has no container.
		var guys = Enumerable.Range (1, 3).Select (n => Scenes.Find ("guy" + n).GetComponent<Guy> ()).ToArray ();
		Assert.Equal ("J2", guys [0].control.device);
		Assert.Equal ("J1", guys [1].control.device);
		Assert.Equal (j1Portrait, guys [1].mgMultiContainer.instanceID);
		Assert.Null (guys [2].mgMultiContainer);
	}

	[Fact]
	public void AJoinedControlCannotJoinAgain ()
	{
		Host.Start ("lobby");
		Scenes.Click ("manager", "ShowMenu", "coop");
		Engine.Run (3);
		Host.Tap ("J2Jump");
		// A second J2Jump from an already joined joypad is ignored.
		Host.Tap ("J2Jump");
		Assert.Equal (new [] { "J2", "-", "-" }, Slots ());
	}

	[Fact]
	public void TheFirstPlayerLeavingMovesTheOthersUpAndFreesHisPortrait ()
	{
		Host.Start ("lobby");
		Scenes.Click ("manager", "ShowMenu", "coop");
		Engine.Run (3);
		Host.Tap ("J2Jump");
		Host.Tap ("KJump");
		var lobby = Scenes.Find ("players").GetComponent<CoOpPlayers> ();
		int stays = lobby.players [1].instanceID;
		// J2 leaving from slot 0 moves K into it with K's portrait, and that slot then shows only
		// one active child.
		Host.Tap ("J2Throw");
		Assert.Equal (new [] { "K", "-", "-" }, Slots ());
		Assert.Equal (stays, lobby.players [0].instanceID);
		Assert.Single (lobby.players [0].transform.ToList (), g => g.activeSelf);
		Host.Tap ("J1Jump");
		Assert.Equal (new [] { "K", "J1", "-" }, Slots ());
		// The moved player takes his own portrait with him: once all have left, each is free once.
		Host.Tap ("KThrow");
		Host.Tap ("J1Throw");
		// Reading selectRandom four times must give 0, 1, 2 and 3 in some order.
		Assert.Equal (new [] { 0, 1, 2, 3 }, Enumerable.Range (0, 4).Select (i => lobby.selectRandom).OrderBy (i => i));
	}

	[Fact]
	public void APlayerLeavingBeforeHeIsReadyLeavesBackWorking ()
	{
		Host.Start ("lobby");
		Scenes.Click ("manager", "ShowMenu", "coop");
		Engine.Run (3);
		// J2 joins and leaves before being ready; the keyboard's back must still leave the lobby
		// afterwards.
		Host.Tap ("J2Jump", 3);
		Host.Tap ("J2Throw");
		Host.Tap ("KBack");
		Assert.True (Open ("main"));
	}
}
