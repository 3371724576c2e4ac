using System;
using System.Collections.Generic;

namespace Calretro.Game.State
{
	/// <summary>
	/// Runs one state at a time; a state is an iterator stepped once per Update. SetState names the
	/// next state, which starts on the Update after the current one ends or yields false. Markers and
	/// stored values are gone once read.
	/// </summary>
	public class States
	{
		readonly bool isRun;
		Func<IEnumerator<bool>> next;
		IEnumerator<bool> current;
		Dictionary<string, bool> markers = new Dictionary<string, bool> ();
		Dictionary<string, object> storage = new Dictionary<string, object> ();

		public States (Func<IEnumerator<bool>> firstState, bool isRun)
		{
			this.next = firstState;
			this.isRun = isRun;
		}

		public static implicit operator bool (States states)
		{
			return states != null && states.isRun;
		}

		public void SetState (Func<IEnumerator<bool>> state)
		{
			next = state;
		}

		public void Update ()
		{
			if (current == null) {
				if (next == null)
					return;
				current = next ();
				next = null;
			}
			if (!current.MoveNext () || (!current.Current && next != null))
				current = null;
		}

		#region Markers
		public void SetMarkerBool (string name, bool value)
		{
			markers [name] = value;
		}

		public bool GetMarkerBoolAndClean (string name)
		{
			bool value;
			markers.Remove (name, out value);
			return value;
		}

		public void CleanMarker ()
		{
			markers.Clear ();
		}
		#endregion

		#region Storage
		public void SetStorage (string name, object value)
		{
			storage [name] = value;
		}

		public object GetStorageAndClean (string name)
		{
			object value;
			storage.Remove (name, out value);
			return value;
		}

		public void CleanStorage ()
		{
			storage.Clear ();
		}
		#endregion
	}
}
