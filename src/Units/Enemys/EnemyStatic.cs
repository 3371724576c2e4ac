/*
 * Each frame it checks a box on the player layer, collisionAreaSize across and centred
 * collisionAreaPosition away from the enemy, and kills a living Guy found there; Awake caches the
 * transform that Update reads.
 */
using UnityEngine;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Units.Enemys
{
	/// <summary>
	/// An enemy that kills a living player in its collision area.
	/// </summary>
	public class EnemyStatic : MonoBehaviour
	{
		public Vector2 collisionAreaSize = new Vector2 (1, 1);
		public Vector2 collisionAreaPosition;

		protected Transform tme;

		public void Awake ()
		{
			tme = transform;
		}

		public virtual void Update ()
		{
			Vector2 t = collisionAreaSize * 0.5f;
			Vector2 p = (Vector2)tme.position + collisionAreaPosition;
			TryKill (Physics2D.OverlapArea (p - t, p + t, LayersManager.LAYER_MASK_PLAYER));
		}

		protected void TryKill (Collider2D coll)
		{
			Guy guy = coll == null ? null : coll.GetComponent<Guy> ();
			if (guy != null && !guy.isDie)
				guy.Kill ();
		}
	}
}
