/*
 * A singleton over the on-screen controls: OnHideOn deactivates every direct child and OnHideOff
 * activates them all again, while grandchildren keep their own flags.
 */
using UnityEngine;
using Calretro.Game.Singleton;

namespace Calretro.Game.Inputs.VControl
{
	/// <summary>
	/// The on-screen controls: its children.
	/// </summary>
	public class VControl : SingleTemp<VControl>
	{
		public void OnHideOn ()
		{
			foreach (Transform control in transform)
				control.gameObject.SetActive (false);
		}

		public void OnHideOff ()
		{
			foreach (Transform control in transform)
				control.gameObject.SetActive (true);
		}
	}
}
