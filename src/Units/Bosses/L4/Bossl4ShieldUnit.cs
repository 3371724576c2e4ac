/*
 * Each frame while isKillPlayer is set, checks a box of collisionAreaSize at its position plus
 * collisionAreaPosition on the player layer and passes any hit to TryKill.
 */
using UnityEngine;
using Calretro.Game.Units.Enemys;

namespace Calretro.Game.Units.Bosses.L4
{
	public class Bossl4ShieldUnit : EnemyStatic
	{
		public bool isKillPlayer {
			get;
			set;
		}

		public override void Update ()
		{
			if (isKillPlayer) {
				Vector2 t = collisionAreaSize * 0.5f;
				Vector2 p = (Vector2)tme.position + collisionAreaPosition;

				Collider2D coll = Physics2D.OverlapArea (p - t, p + t, LayersManager.LAYER_MASK_PLAYER);
				TryKill (coll);
			}
		}
	} // CLASS
}
