/*
 * Drives its child behaviors round-robin as a root that never finishes. Each Behave call runs only
 * the current child, moves to the next child once that one succeeds, and always reports Running.
 * The child list is built from the XML node at construction, and the cursor wraps to zero after
 * the last child.
 */
using System.Xml;
using Calretro.Game.Behavior;

namespace Calretro.Game.Behavior.Components.Composites
{
	public class RootSelector : Calretro.Game.Behavior.Components.BComponent
	{
		public static readonly string NAME = "root";

		private int _index;

		private Calretro.Game.Behavior.Window.UnitWindow _window;

		/// <summary>
		/// Built on first access and cached, so each instance keeps a single window.
		/// </summary>
		public override Calretro.Game.Behavior.Window.UnitWindow window
		{
			get
			{
				if (_window == null)
				{
					_window = new Calretro.Game.Behavior.Window.WinRootSelector(this);
				}
				return _window;
			}
		}

		public override string name
		{
			get
			{
				return NAME;
			}
		}

		private int Index
		{
			get
			{
				return _index;
			}
			set
			{
				_index = value;
				// Wraps the cursor: with three children, index 2 plus one gives 3 % 3 = 0. An
				// empty child list makes this modulo divide by zero.
				_index = _index % behaviors.Length;
			}
		}

		public RootSelector(BComponent parent, Behaviors behaviorManager, XmlNode xmlDoc)
		{
			behaviors = GetComponents(this, behaviorManager, xmlDoc);
			this.parent = parent;
			this.behaviorManager = behaviorManager;

			this.Index = 0;
		}

		public static BComponent Build(XmlNode xmlDoc, BComponent parent, Behaviors behaviorManager)
		{
			return new RootSelector(parent, behaviorManager, xmlDoc);
		}

		public override ReturnCode Behave()
		{
			// On Failure or Running the cursor stays put, so the same child runs again on the next
			// call.
			ReturnCode rCode = behaviors[Index].Behave();

			if (rCode == ReturnCode.Success)
			{
				Index++;
				return ReturnCode.Running;
			}

			return ReturnCode.Running;
		}

		public override string ToString()
		{
			string childStr = "\n";
			foreach(BComponent child in behaviors)
			{
				childStr += "\n" + child.ToString();
			}
			return string.Format("[RootSelector: {0}\n]",
				childStr);
		}

		public override void AddChild(BComponent child, int index)
		{
			AddOneChild(child);
		}

		public override void AddChildren(int index)
		{
			AddOneChildren();
		}
	
		public override BComponent Copy ()
		{
			// Returns the same instance, so any holder of the "copy" shares its children and
			// cursor.
			return this;
		}
	}
}
