using System.Xml;
using UnityEngine;
using Calretro.Game.Behavior.Components;
using Calretro.Game.Behavior.Components.Composites;
using Calretro.Game.Unit;

namespace Calretro.Game.Behavior
{
	/// <summary>
	/// A unit's behaviour tree: built from the unit's tree XML (the resource named after the unit's
	/// class, with "_tree") and ticked once a frame.
	/// </summary>
	public class Behaviors : MonoBehaviour
	{
		public BComponent root;
		public IUnitRoot unit;
		public ReturnCode code;

		public void Start ()
		{
			unit = GetComponent<IUnitRoot> ();
			var xml = new XmlDocument ();
			xml.LoadXml (Resources.Load<TextAsset> (unit.GetType ().Name + "_tree").text);
			root = RootSelector.Build (xml.DocumentElement, null, this);
		}

		public void Update ()
		{
			code = root.Behave ();
		}
	}
}
