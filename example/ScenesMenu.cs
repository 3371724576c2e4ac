/*
 * Builds the menu scenes and the co-op level. Menus creates an event system, music that is already
 * playing, a manager with a fade animator and three Menu objects with their button children. It
 * then builds the lobby's three player slots, and only after that adds MenuManager, pointed at the
 * main menu and its play button. extra lists the open menus, the selection and each lobby slot.
 */
using System.Linq;
using Calretro.Game.ContainerMulti;
using Calretro.Game.Gui;
using Calretro.Game.Gui.CoOp;
using Calretro.Game.Music;
using Calretro.Game.Units.Player;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Scenes
{
	static Menu MenuObj (string name, params string[] buttons)
	{
		var menu = Obj (name);
		menu.AddComponent<Animator> ();
		foreach (var button in buttons)
			Obj (button, menu);
		return menu.AddComponent<Menu> ();
	}

	/// <summary>The menus (main, options, co-op lobby with three slots), the music and the menu manager.</summary>
	static void Menus ()
	{
		var events = Obj ("events").AddComponent<EventSystem> ();
		var music = Obj ("music");
		music.AddComponent<AudioSource> ().Play ();
		music.AddComponent<MusicManager> ();
		var manager = Obj ("manager");
		Obj ("FADE_IN_menu", manager).AddComponent<Animator> ();
		var main = MenuObj ("main", "play", "options_button", "coop_button", "exit");
		MenuObj ("options", "sound");
		var coop = MenuObj ("coop");
		var players = Obj ("players", Obj ("panel", coop.gameObject));
		CoOpPlayerSelected next = null;
		// Built from 3 down, so each slot can link to the one made before it: slot1 leads to
		// slot2, slot2 to slot3, and slot3 to none.
		for (int n = 3; n >= 1; n--) {
			var slot = Obj ("slot" + n, players);
			// Each slot gets four inactive image children, img0 to img3.
			for (int i = 0; i < 4; i++)
				Obj ("img" + i, slot, 0, 0, false);
			var selected = slot.AddComponent<CoOpPlayerSelected> ();
			selected.playerNumber = n;
			selected.nextSelect = next;
			next = selected;
		}
		var lobby = players.AddComponent<CoOpPlayers> ();
		var menus = manager.AddComponent<MenuManager> ();
		menus.currentMenu = main;
		menus.firstSelected = Find ("main/play");
		extra = () => string.Format ("open: {0}; selected: {1}; lockBack {2}; music playing {3}\n",
			string.Join (", ", Engine.Objects.Where (g => g.GetComponent<Menu> () is Menu m && m.IsOpen).Select (g => g.name)),
			events.currentSelectedGameObject ? events.currentSelectedGameObject.name : "none", menus.lockBack, music.GetComponent<AudioSource> ().isPlaying)
			+ string.Concat (lobby.players.Select (p => string.Format ("{0}: {1}\n", p.name,
				p.isEmpty ? "empty" : p.control.device + ", portrait " + p.instanceID + (p.isReady ? ", ready" : ""))));
	}

	/// <summary>A co-op level: three players, each taking the container with his number.</summary>
	static void Level ()
	{
		// guy1 to guy3 stand at x 1, 2 and 3, each with his own player number.
		var guys = Enumerable.Range (1, 3).Select (n => Player ("guy" + n, n, 0, n)).ToArray ();
		extra = () => string.Concat (guys.Select (g => string.Format ("{0}: {1}\n", g.name, g.mgMultiContainer == null
			? "no container, keyboard" : string.Format ("slot {0}, portrait {1}, control {2}", g.mgMultiContainer.playerNumber,
				g.mgMultiContainer.instanceID, g.control.device))));
	}
}
