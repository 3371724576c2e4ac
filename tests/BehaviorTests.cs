/*
 * Tests the behaviour-tree code in two ways: one pair of tests starts the "tree" scene, runs a
 * frame and inspects the tree built for the boss and its editor windows, while the rest build
 * small trees straight from XML with Build and tick chosen nodes by hand. Build wraps the fragment
 * in a root element, passes it to RootSelector.Build with a Behaviors whose unit is a Scripted
 * enemy, and the call nodes then ask that unit for A, B or C. Scripted logs every call in order,
 * so each test can check both the returned codes and which children were visited.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Calretro.Game.Behavior;
using Calretro.Game.Behavior.Components;
using Calretro.Game.Behavior.Components.Composites;
using Calretro.Game.Behavior.Window;
using Calretro.Game.Units.Enemys.Thug;
using UnityEngine;
using Xunit;

public class BehaviorTests
{
	/// <summary>A unit whose members A, B and C answer from a script ("ftt": false, true, then true on).</summary>
	class Scripted : EnemyThug
	{
		public readonly List<string> calls = new List<string> ();
		public readonly Dictionary<string, Queue<bool>> answers = new Dictionary<string, Queue<bool>> ();

		/// <summary>
		/// Logs the call, then dequeues while more than one answer is left and only peeks at the
		/// last, so the last answer repeats: "B:fft" answers false, false, true, true and so on. A
		/// member with no script throws from the dictionary lookup.
		/// </summary>
		bool Answer (string member)
		{
			calls.Add (member);
			var q = answers [member];
			return q.Count > 1 ? q.Dequeue () : q.Peek ();
		}

		public bool A () { return Answer ("A"); }
		public bool B () { return Answer ("B"); }
		public bool C () { return Answer ("C"); }
	}

	/// <summary>
	/// Each answer string is a member letter, one separator character and one letter per call;
	/// Substring(0, 1) picks the member and Substring(2) the script, so "A:tf" queues true then
	/// false, and any letter other than 't' counts as false. Wrapping in a root element lets the
	/// fragment hold several siblings, which become the root's children.
	/// </summary>
	static (BComponent root, Scripted unit) Build (string xml, params string[] answers)
	{
		var unit = new Scripted ();
		foreach (var a in answers)
			unit.answers [a.Substring (0, 1)] = new Queue<bool> (a.Substring (2).Select (ch => ch == 't'));
		var doc = new XmlDocument ();
		doc.LoadXml ("<root>" + xml + "</root>");
		return (RootSelector.Build (doc.DocumentElement, null, new Behaviors { unit = unit }), unit);
	}

	[Fact]
	public void TheUnitsTreeIsBuiltFromItsXmlAndTickedOnceAFrameReachingTheUnit ()
	{
		// One frame is enough for the boss to build and tick its tree; its string then holds every
		// composite kind and each call node with its last result.
		Scenes.Start ("tree");
		Engine.Run (1);
		var behaviors = Scenes.Find ("boss").GetComponent<Behaviors> ();
		string tree = behaviors.root.ToString ();
		foreach (var kind in new [] { "RootSelector", "Selector", "Sequence", "UntilFalse", "Inverter" })
			Assert.Contains ("[" + kind + ":", tree);
		Assert.Contains ("[Call: isDizzy = Failure]", tree);
		Assert.Contains ("[Call: RandomSelectMoveIdleFromBack = Success]", tree);
		Assert.Equal (ReturnCode.Running, behaviors.code);
		// The root is still running after that frame, so the boss must be playing one of its
		// walking or idle clips.
		Assert.Contains (Scenes.Find ("boss").GetComponent<Calretro.Game.Units.Bosses.L4.BossL4> ().clip, new [] { "Idle", "WalkFront", "WalkBack" });
		// A copy's string has no " = result" parts, so the regex strips a space, an equals sign
		// and one word from the original's: "[Call: isDizzy = Failure]" becomes "[Call: isDizzy]".
		BComponent copy = behaviors.root.behaviors [0].Copy ();
		Assert.Equal (System.Text.RegularExpressions.Regex.Replace (behaviors.root.behaviors [0].ToString (), " = \\w+", ""), copy.ToString ());
	}

	[Fact]
	public void TheEditorAddsThePickedKindUnderTheWindowWhoseButtonOpenedTheMenu ()
	{
		Scenes.Start ("tree");
		Engine.Run (1);
		BComponent root = Scenes.Find ("boss").GetComponent<Behaviors> ().root, top = root.behaviors [0];
		Assert.IsType<WinRootSelector> (root.window);
		Assert.Equal (WinSelector.COLOR, top.window.color);
		// A click 10 units inside the top window opens the menu, which shows through the static
		// isAddedUsed flag.
		Engine.Click (top.window.rect.x + 10, top.window.rect.y + 10);
		Engine.Run (1);
		Assert.True (UnitWindow.isAddedUsed);
		// While the menu is open, the root's "..." does not answer.
		Engine.Click (root.window.rect.x + 10, root.window.rect.y + 10);
		Engine.Run (1);
		// The y is the menu's top plus 25, plus two steps of 25, plus 5; the asserts below show
		// this picks Sequence.
		Engine.Click (WinMenu.RECT.x + 20, WinMenu.RECT.y + 25 + 2 * 25 + 5);
		Engine.Run (2);
		Assert.False (UnitWindow.isAddedUsed);
		// The root still has its one child, so the click on the root's window while the menu was
		// open added nothing.
		Assert.Single (root.behaviors);
		BComponent added = top.behaviors.Last ();
		Assert.IsType<Sequence> (added);
		Assert.Same (top, added.parent);
		// The string must end with the empty Sequence followed by the closing brackets of the top
		// node and of the root.
		Assert.EndsWith ("[Sequence: \n \n] \n]\n]", root.ToString ());
		Assert.True (added.window.rect.y > top.window.rect.y);
	}

	[Fact]
	public void ASelectorResumesARunningChildAndFailsOnceAllFail ()
	{
		var (root, unit) = Build ("<selector><call member='A'/><untilFalse><call member='B'/></untilFalse></selector>", "A:f", "B:fft");
		BComponent selector = root.behaviors [0];
		// A fails, so the selector moves on to untilFalse, which reports Running while B answers
		// false; on later ticks the selector resumes that running child directly, which is why A
		// appears only once in the log, and B's true finally gives Success.
		Assert.Equal (ReturnCode.Running, selector.Behave ());
		Assert.Equal (ReturnCode.Running, selector.Behave ());
		Assert.Equal (ReturnCode.Success, selector.Behave ());
		Assert.Equal (new [] { "A", "B", "B", "B" }, unit.calls);
		(root, unit) = Build ("<selector><call member='A'/><call member='B'/></selector>", "A:f", "B:f");
		Assert.Equal (ReturnCode.Failure, root.behaviors [0].Behave ());
		Assert.Equal (ReturnCode.Failure, root.behaviors [0].Behave ());
		Assert.Equal (new [] { "A", "B", "A", "B" }, unit.calls);
	}

	[Fact]
	public void ASequenceFailsAtTheFirstFailureAndStartsAgain ()
	{
		// Tick one: A true, B false, so the sequence fails without calling C; tick two starts
		// again at A, B now answers true, C runs and the sequence succeeds.
		var (root, unit) = Build ("<sequence><call member='A'/><call member='B'/><call member='C'/></sequence>", "A:t", "B:ft", "C:t");
		Assert.Equal (ReturnCode.Failure, root.behaviors [0].Behave ());
		Assert.Equal (ReturnCode.Success, root.behaviors [0].Behave ());
		Assert.Equal (new [] { "A", "B", "A", "B", "C" }, unit.calls);
	}

	[Fact]
	public void TheRootMovesOnOnlyOnSuccessAndWrapsRound ()
	{
		var (root, unit) = Build ("<call member='A'/><call member='B'/>", "A:ft", "B:t");
		// Tick one: A false, the root stays on A; tick two: A true, it moves to B; tick three: B
		// true, it wraps round to A; tick four calls A, giving A, A, B, A while the root always
		// reports Running.
		for (int i = 0; i < 4; i++)
			Assert.Equal (ReturnCode.Running, root.Behave ());
		Assert.Equal (new [] { "A", "A", "B", "A" }, unit.calls);
	}

	[Fact]
	public void InverterAndUntilFalseMapTheirChildsCode ()
	{
		var (root, unit) = Build ("<inverter><call member='A'/></inverter><untilFalse><call member='B'/></untilFalse>"
			+ "<inverter><untilFalse><call member='C'/></untilFalse></inverter>", "A:tf", "B:ft", "C:f");
		BComponent inverter = root.behaviors [0], untilFalse = root.behaviors [1];
		// The inverter turns A's true into Failure and its false into Success.
		Assert.Equal (ReturnCode.Failure, inverter.Behave ());
		Assert.Equal (ReturnCode.Success, inverter.Behave ());
		Assert.Equal (ReturnCode.Running, untilFalse.Behave ());
		Assert.Equal (ReturnCode.Success, untilFalse.Behave ());
		// C always answers false, so the inner untilFalse keeps running and the inverter passes
		// Running through unchanged.
		Assert.Equal (ReturnCode.Running, root.behaviors [2].Behave ());
	}

	[Fact]
	public void ACopyDoesNotShareChildrenWithItsOriginal ()
	{
		var (root, unit) = Build ("<selector><sequence><call member='A'/></sequence><inverter><call member='B'/></inverter></selector>", "A:t", "B:t");
		BComponent original = root.behaviors [0], copy = original.Copy ();
		// None of these nodes has been ticked, so neither string carries results and the two match
		// exactly.
		Assert.Equal (original.ToString (), copy.ToString ());
		for (int i = 0; i < 2; i++) {
			Assert.NotSame (original.behaviors [i], copy.behaviors [i]);
			Assert.Same (copy, copy.behaviors [i].parent);
			Assert.NotSame (original.behaviors [i].behaviors [0], copy.behaviors [i].behaviors [0]);
		}
		// Inserting a child into the copy must leave the original's own child array at two
		// entries.
		copy.AddChild (new Selector (), 0);
		Assert.Equal (2, original.behaviors.Length);
	}
}
