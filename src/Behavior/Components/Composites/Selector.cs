/*
 * Runs children in order until one succeeds. A failing child passes control to the next one within
 * the same call, and a success resets the cursor and succeeds. A running child ends the call but
 * keeps the cursor, so the next call resumes at that child. If every child fails, the cursor
 * resets and the selector fails.
 */
using System.Xml;
using Calretro.Game.Behavior;

namespace Calretro.Game.Behavior.Components.Composites
{
	public class Selector : Calretro.Game.Behavior.Components.BComponent
	{
		public static readonly string NAME = "selector";
		private int index;

		private Calretro.Game.Behavior.Window.UnitWindow _window;

		public override Calretro.Game.Behavior.Window.UnitWindow window
		{
			get
			{
				if (_window == null)
				{
					_window = new Calretro.Game.Behavior.Window.WinSelector(this);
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

		public Selector(BComponent parent, Behaviors behaviorManager, XmlNode xmlDoc)
		{
			behaviors = GetComponents(this, behaviorManager, xmlDoc);
			this.parent = parent;
			this.behaviorManager = behaviorManager;
			index = 0;
		}

		public Selector()
		{
			parent = null;
			behaviors = null;
			index = 0;
			behaviorManager = null;
		}
		public Selector(Selector select)
		{
			// The copy gets its own copied children and a fresh cursor, has no parent, and shares
			// the source's behavior manager.
			parent = null;
			behaviors = select.CopyChildren();
			index = 0;
			behaviorManager = select.behaviorManager;
		}
		
		public static BComponent Build(XmlNode xmlDoc, BComponent parent, Behaviors behaviorManager)
		{
			return new Selector(parent, behaviorManager, xmlDoc);
		}

		public override ReturnCode Behave()
		{
			// A null or empty child list fails at once instead of indexing into it.
			if(behaviors == null || behaviors.Length < 1)
			{
				return ReturnCode.Failure;
			}

			while(true)
			{
				ReturnCode code = behaviors[index].Behave();
			
				switch(code)
				{
				case ReturnCode.Failure:
					++index;
					break;
				case ReturnCode.Success:
					index = 0;
					return ReturnCode.Success;
				case ReturnCode.Running:
					return ReturnCode.Running;
				}

				// With children that fail, fail, then succeed, the cursor goes 0, 1, 2 and resets
				// with Success. Three failures push it to 3 and end the call here.
				if (index >= behaviors.Length)
				{
					index = 0;
					return ReturnCode.Failure;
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
			return string.Format("[Selector: {0} \n]",
			                     childStr);
		}

		public override BComponent Copy()
		{			
			return new Selector(this);
		}
	}
}
