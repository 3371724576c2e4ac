using System.Linq;
using UnityEngine;
using Calretro.Game.Unit;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Guns
{
	/// <summary>
	/// A unit's gun: a shot flies from the gun, or from one of its points, along the way it faces up
	/// to range, and kills the first living player it reaches.
	/// </summary>
	public class Gun : MonoBehaviour
	{
		public float range = 10;

		public IUnitRoot unitArms;

		public void OnShot ()
		{
			Shot (transform.position, unitArms.Direction.x < 0 ? -1 : 1);
		}

		/// <summary>
		/// Fires from the gun's child named pointName, away from the gun.
		/// </summary>
		public void OnShotCurrentPointName (string pointName)
		{
			Transform point = transform.FindChild (pointName);
			Shot (point.position, point.localPosition.x < 0 ? -1 : 1);
		}

		void Shot (Vector2 from, float side)
		{
			Guy hit = Physics2D.OverlapAreaAll (from - new Vector2 (0, 0.1f), from + new Vector2 (side * range, 0.1f), LayersManager.LAYER_MASK_PLAYER)
				.Select (c => c.GetComponent<Guy> ()).Where (g => g != null && !g.isDie)
				.OrderBy (g => Mathf.Abs (g.transform.position.x - from.x)).FirstOrDefault ();
			Debug.LogFormat ("{0} shoots from {1} to the {2}{3}", name, from, side < 0 ? "left" : "right", hit != null ? ", hits " + hit.name : "");
			if (hit != null)
				hit.Kill ();
		}
	}
}
