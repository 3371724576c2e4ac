/*
 * Builds the boss scene, with gun, shield and behaviour objects laid out as children of the boss,
 * and the tree scene, which adds an editor on top of it. Both set extra so that show prints the
 * boss's and the player's state, and the tree scene also prints every node's window.
 */
using System.Text;
using Calretro.Game;
using Calretro.Game.Behavior;
using Calretro.Game.Behavior.Components;
using Calretro.Game.Behavior.Window;
using Calretro.Game.Guns;
using Calretro.Game.Units.Bosses.L4;
using Calretro.Game.Units.Player;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The boss (its guns, the dizzy gun, its shield, its tree), a wall to its right and a player above its line of fire.</summary>
	static void Boss ()
	{
		var boss = Obj ("boss");
		var guns = Obj ("guns", boss);
		// Two guns start inactive at x 1, while the dizzy gun stays active with points one unit to
		// each side.
		Obj ("gun 1", guns, 1, 0, false).AddComponent<Gun> ();
		Obj ("gun 2", guns, 1, 0, false).AddComponent<Gun> ();
		var dizzy = Obj ("gun dizzy", guns);
		dizzy.AddComponent<Gun> ();
		Obj ("point_left", dizzy, -1, 0);
		Obj ("point_right", dizzy, 1, 0);
		guns.AddComponent<Bossl4GunsManager> ();
		var shield = Obj ("shield", boss);
		foreach (int side in new [] { -1, 1 }) {
			var unit = Obj (side < 0 ? "left" : "right", shield).AddComponent<Bossl4ShieldUnit> ();
			// Each shield unit sits on the shield's origin and moves its 1 by 2 area one unit
			// toward its own side.
			unit.collisionAreaPosition = new Vector2 (side, 0);
			unit.collisionAreaSize = new Vector2 (1, 2);
		}
		shield.AddComponent<Bossl4Shield> ();
		// Added after its children's components, so that they start first.
		var l4 = boss.AddComponent<BossL4> ();
		l4.timeIdlStay = 3;
		l4.range = 8;
		l4.width = 3;
		l4.obstacleZone = new Rect (1.5f, 0, 0.5f, 1);
		boss.AddComponent<Behaviors> ();
		var wall = Obj ("wall", null, 8, 0);
		wall.layer = LayersManager.LAYER_WALL;
		wall.AddComponent<BoxCollider2D> ().size = new Vector2 (1, 4);
		Guy guy = Player ("guy", 4, 3);
		extra = () => string.Format ("boss: clip {0}, at {1}, facing {2}, charge {3}, dizzy {4}\nguy: {5}\n",
			l4.clip, (Vector2)boss.transform.position, l4.Direction.x < 0 ? "left" : "right", l4.isCharge, l4.isDizzy, guy.isDie ? "dead" : "alive");
	}

	/// <summary>The boss scene with the tree editor drawing the boss's tree.</summary>
	static void Tree ()
	{
		Boss ();
		var editor = Obj ("editor").AddComponent<UnitArrang> ();
		editor.unit = Find ("boss").GetComponent<Behaviors> ();
		extra = () => {
			var sb = new StringBuilder ("root returned " + editor.unit.code + "\n" + editor.unit.root + "\nwindows:\n");
			Windows (sb, editor.unit.root, 1);
			// Menu lines print only while the editor's window is open; entry i lies 10 right of
			// WinMenu.RECT and 25 + 25 i down from it, so the third entry is 75 down.
			for (int i = 0; editor.window.IsOpen && i < editor.window.kinds.Length; i++)
				sb.AppendFormat ("menu: {0} at ({1}, {2})\n", editor.window.kinds [i].Name, WinMenu.RECT.x + 10, WinMenu.RECT.y + 25 + i * 25);
			return sb.ToString ();
		};
	}

	static void Windows (StringBuilder sb, BComponent node, int depth)
	{
		sb.Append (' ', 2 * depth).AppendFormat ("{0} {1} {2}{3}\n", node.name, node.window.rect, node.window.color,
			node.window is WinComposit ? ", \"...\" at (" + (node.window.rect.x + 5) + ", " + (node.window.rect.y + 5) + ")" : "");
		// A node with null behaviors is a leaf.
		foreach (var child in node.behaviors ?? new BComponent[0])
			Windows (sb, child, depth + 1);
	}
}
