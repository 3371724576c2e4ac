/*
 * Runs children in order and succeeds only when all of them succeed. A succeeding child hands
 * control to the next one within the same call, and a failure resets the cursor and fails. A
 * running child ends the call but keeps the cursor, so the next call resumes at that child.
 */
using System.Xml;
using Calretro.Game.Behavior;

namespace Calretro.Game.Behavior.Components.Composites
{
	public class Sequence : Calretro.Game.Behavior.Components.BComponent
	{
		public static readonly string NAME = "sequence";
		
		private int index;

		private Calretro.Game.Behavior.Window.UnitWindow _window;
		public override Calretro.Game.Behavior.Window.UnitWindow window
		{
			get
			{
				if (_window == null)
				{
					_window = new Calretro.Game.Behavior.Window.WinSequence(this);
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

		public Sequence(BComponent parent, Behaviors behaviorManager, XmlNode xmlDoc)
		{
			behaviors = GetComponents(this, behaviorManager, xmlDoc);
			this.parent = parent;
			this.behaviorManager = behaviorManager;
			index = 0;
		}

		public Sequence()
		{
			behaviors = null;
			parent = null;
			index = 0;
		}
		public Sequence(Sequence unit)
		{
			// The copy has its own copied children, no parent, a fresh cursor and the source's
			// behavior manager.
			parent = null;
			behaviors = unit.CopyChildren();
			index = 0;
			behaviorManager = unit.behaviorManager;
		}

		public static BComponent Build(XmlNode xmlDoc, BComponent parent, Behaviors behaviorManager)
		{
			return new Sequence(parent, behaviorManager, xmlDoc);
		}

		public override ReturnCode Behave()
		{

			while(true)
			{
				ReturnCode code = behaviors[index].Behave();
				switch(code)
				{
				case ReturnCode.Failure:
					index = 0;
					return ReturnCode.Failure;
				case ReturnCode.Success:
					// Moves past the child that succeeded. With two children, two successes bring
					// the cursor to 2, which resets it to 0 and reports Success.
					if (++index >= behaviors.Length)
					{
						index = 0;
						return ReturnCode.Success;
					}
					break;
				case ReturnCode.Running:
					return ReturnCode.Running;
				}
			}
		}

		public override string ToString()
		{
			string childStr = "\n";
			foreach(BComponent child in behaviors)
			{
				childStr += "\n" + child.ToString();
			}
			return string.Format("[Sequence: {0} \n]",
			                     childStr);
		}

		public override BComponent Copy()
		{
			return new Sequence(this);
		}
	}
}
