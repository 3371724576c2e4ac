using System;
using System.Xml;
using UnityEngine;

namespace Calretro.Game.Behavior.Components.Leafs
{
	/// <summary>
	/// Leaf that reaches the unit: reads its property or calls its method named by "member". A bool
	/// gives Success or Failure; anything else succeeds.
	/// </summary>
	public class CallUnit : BComponent
	{
		public static readonly string NAME = "call";

		readonly string member;
		ReturnCode last;
		int lastFrame = -1;

		public CallUnit (string member, Behaviors behaviorManager)
		{
			this.member = member;
			this.behaviorManager = behaviorManager;
		}

		public override string name {
			get { return NAME; }
		}

		public static BComponent Build (XmlNode xmlDoc, BComponent parent, Behaviors behaviorManager)
		{
			return new CallUnit (xmlDoc.Attributes ["member"].Value, behaviorManager) { parent = parent };
		}

		public override ReturnCode Behave ()
		{
			object unit = behaviorManager.unit;
			var property = unit.GetType ().GetProperty (member);
			object result = property != null ? property.GetValue (unit)
				: unit.GetType ().GetMethod (member, Type.EmptyTypes).Invoke (unit, null);
			last = result is bool b && !b ? ReturnCode.Failure : ReturnCode.Success;
			lastFrame = Time.frameCount;
			return last;
		}

		public override BComponent Copy ()
		{
			return new CallUnit (member, behaviorManager);
		}

		/// <summary>
		/// Shows what the leaf returned when it ran in this frame.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[Call: {0}{1}]", member, lastFrame == Time.frameCount ? " = " + last : "");
		}
	}
}
