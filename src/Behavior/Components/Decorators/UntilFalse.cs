/*
 * Keeps re-running its single child until that child succeeds. Each Behave call ticks the child
 * once and reports Success only when the child did, otherwise Running so the tree ticks it again.
 * Construction from XML, copying with a detached parent and the lazily built editor window follow
 * the same pattern as the inverter decorator.
 */
using Calretro.Game.Behavior.Window;
using System.Xml;
using Calretro.Game.Behavior;

namespace Calretro.Game.Behavior.Components.Decorators {
	public class UntilFalse : BComponent {
        /// <summary>
        /// This is the name of the BComponent.
        /// </summary>
        public static readonly string NAME = "untilFalse";

		public UntilFalse(BComponent parent, Behaviors behaviorManager, XmlNode xmlDoc) {
			// The child is parsed from the same XML node, giving behaviors one entry that Behave
			// and ToString read at index 0.
			behaviors = new BComponent[] { GetComponent(this, behaviorManager, xmlDoc) };

			this.parent = parent;
			this.behaviorManager = behaviorManager;
		}

		public UntilFalse() {
			behaviors = null;

			parent = null;
			behaviorManager = null;
		}

		public UntilFalse(UntilFalse unit) {
			behaviors = unit.CopyChildren();

			parent = null;
			// The copy shares the manager but has no parent until it is attached.
			behaviorManager = unit.behaviorManager;
		}

        #region Override props

        /// <summary>
        /// Returns the name of this decorator.
        /// </summary>
        public override string name {
            get { return NAME; }
        }

        private UnitWindow _window;

        public override UnitWindow window {
            get {
                // Created on the first read and reused afterwards.
                _window = _window ?? new WinUntilFalse(this);

                return _window;
            }
        }
        #endregion
		#region Build
		public static BComponent Build(XmlNode xmlDoc, BComponent parent, Behaviors behaviorManager) {
			UntilFalse untilFalse = new UntilFalse(parent, behaviorManager, xmlDoc);

			return untilFalse;
		}
		#endregion

		#region Behavior
		public override ReturnCode Behave() {
			// Example: a child Failure or Running both yield Running; only a child Success makes
			// this node return Success.
			ReturnCode cson = behaviors[0].Behave();
			if (cson == ReturnCode.Success) {
				return ReturnCode.Success;
			}

			// Do it again
			return ReturnCode.Running;
		}
		#endregion

		#region Children
		public override void AddChild(BComponent child, int index) {
			// The index is ignored, since only one child slot exists.
			AddOneChild(child);
		}

		public override void AddChildren(int index) {
			AddOneChildren();
		}
		#endregion

		#region Misc.
		public override string ToString () {
			return string.Format ("[UntilFalse: {0}]", behaviors[0].ToString());
		}
		#endregion

		public override BComponent Copy() {
			return new UntilFalse(this);
		}
	}
}
