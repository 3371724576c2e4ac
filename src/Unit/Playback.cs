using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace Calretro.Game.Unit
{
	/// <summary>
	/// Plays a unit's clips by name and sends each clip's events to the unit at their times, as the
	/// unit's clips data lists them (the resource named after its class, with "_clips"). Setting the
	/// clip already playing does not restart it.
	/// </summary>
	public class Playback
	{
		readonly GameObject unit;
		readonly Dictionary<string, XmlElement> clips;
		XmlElement[] events = new XmlElement[0];
		int sent;
		float time;

		public string clip { get; private set; }

		public Playback (GameObject unit, string clipsName)
		{
			this.unit = unit;
			var xml = new XmlDocument ();
			xml.LoadXml (Resources.Load<TextAsset> (clipsName).text);
			clips = xml.DocumentElement.ChildNodes.OfType<XmlElement> ().ToDictionary (c => c.GetAttribute ("name"));
		}

		public void SetAnimationClip (string name, int layer)
		{
			if (name == clip)
				return;
			clip = name;
			time = 0;
			sent = 0;
			events = clips.TryGetValue (name, out var c) ? c.ChildNodes.OfType<XmlElement> ().ToArray () : new XmlElement[0];
		}

		public void Update (float deltaTime)
		{
			time += deltaTime;
			while (sent < events.Length && float.Parse (events [sent].GetAttribute ("time"), CultureInfo.InvariantCulture) <= time) {
				XmlElement e = events [sent++];
				unit.SendMessage (e.GetAttribute ("function"), e.HasAttribute ("param") ? e.GetAttribute ("param") : null);
			}
		}
	}
}
