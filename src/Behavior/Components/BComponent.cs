using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Calretro.Game.Behavior.Window;

namespace Calretro.Game.Behavior.Components
{
	/// <summary>
	/// A node of a unit's behaviour tree. Setting behaviors makes this node the children's parent.
	/// </summary>
	public abstract class BComponent
	{
		static Dictionary<string, MethodInfo> builds;

		BComponent[] _behaviors;
		UnitWindow _window;

		public BComponent parent;
		public Behaviors behaviorManager;

		public BComponent[] behaviors {
			get { return _behaviors; }
			set {
				_behaviors = value;
				if (value != null)
					foreach (var child in value)
						child.parent = this;
			}
		}

		public abstract string name { get; }

		public virtual UnitWindow window {
			get { return _window = _window ?? new UnitWindow (this); }
		}

		public abstract ReturnCode Behave ();

		public abstract BComponent Copy ();

		/// <summary>
		/// Inserts the child at index.
		/// </summary>
		public virtual void AddChild (BComponent child, int index)
		{
			var list = (behaviors ?? new BComponent[0]).ToList ();
			list.Insert (index, child);
			behaviors = list.ToArray ();
		}

		/// <summary>
		/// Readies a new node to take children from index on: it starts with none.
		/// </summary>
		public virtual void AddChildren (int index)
		{
			AddOneChildren ();
		}

		/// <summary>
		/// For the one-child nodes: the child replaces the one they had.
		/// </summary>
		protected void AddOneChild (BComponent child)
		{
			behaviors = new [] { child };
		}

		protected void AddOneChildren ()
		{
			if (behaviors == null)
				behaviors = new BComponent[0];
		}

		/// <summary>
		/// Copies of the children, each with its own subtree.
		/// </summary>
		public BComponent[] CopyChildren ()
		{
			return behaviors == null ? null : behaviors.Select (child => child.Copy ()).ToArray ();
		}

		/// <summary>
		/// Builds each child element through the Build of the node kind whose NAME is the element's name.
		/// </summary>
		protected static BComponent[] GetComponents (BComponent parent, Behaviors behaviorManager, XmlNode xmlDoc)
		{
			builds = builds ?? typeof(BComponent).Assembly.GetTypes ()
				.Where (t => t.IsSubclassOf (typeof(BComponent)) && t.GetField ("NAME") != null)
				.ToDictionary (t => (string)t.GetField ("NAME").GetValue (null), t => t.GetMethod ("Build"));
			return xmlDoc.ChildNodes.OfType<XmlElement> ()
				.Select (e => (BComponent)builds [e.Name].Invoke (null, new object[] { e, parent, behaviorManager }))
				.ToArray ();
		}

		protected static BComponent GetComponent (BComponent parent, Behaviors behaviorManager, XmlNode xmlDoc)
		{
			return GetComponents (parent, behaviorManager, xmlDoc).Single ();
		}
	}
}
