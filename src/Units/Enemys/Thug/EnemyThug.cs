/*
 * A walking enemy that other code steers. Start creates its Playback under a name built from the
 * runtime type. Update advances the Playback and moves the enemy along Direction at speedMove per
 * second, and SetAnimationIdle stops it. isObstacle and isGuyInArea query the wall and player
 * layers around it, DirectToGuy turns it toward a living player, and the IUnitRoot members report
 * fixed ground and no jump or shot.
 */
using System.Linq;
using UnityEngine;
using Calretro.Game.Unit;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Units.Enemys.Thug
{
	/// <summary>
	/// A walking enemy: moves speedMove along Direction each frame, plays its clips through anim,
	/// sees a living player in its area and checks for a wall in its obstacle zone ahead.
	/// </summary>
	public class EnemyThug : MonoBehaviour, IUnitRoot
	{
		public float moveSpeed = 1;

		[Tooltip ("Position (to the right; mirrored to the left) and size of the wall check")]
		public Rect obstacleZone = new Rect (1, 0, 0.5f, 1);

		[Tooltip ("Area where it sees the player: half sizes range and width, or a circle of range")]
		public float range = 5;
		public float width = 1;
		public bool rectArea = true;
		public Vector2 areaCenter;

		protected Playback anim;
		protected float speedMove;

		Vector3 direction = Vector3.right;

		#region ### UnitRootData ###
		public virtual Vector3 Direction {
			get {
				return direction;
			}

			set {
				direction = value;
			}
		}

		public virtual bool isJumped {
			get {
				return false;
			}
		}

		public virtual bool isShoots {
			get {
				return false;
			}
		}

		/// <summary>
		/// True whenever speedMove is non-zero, negative values included.
		/// </summary>
		public virtual bool IsMoved {
			get {
				return speedMove != 0;
			}
		}

		public virtual bool IsGrounded {
			get {
				return true;
			}
		}

		public virtual GameObject gObject {
			get {
				return gameObject;
			}
		}
		#endregion

		/// <summary>
		/// Only x is mirrored, so both zones share the same height.
		/// </summary>
		protected Vector3 obstaclePositionLeft {
			get { return transform.position + new Vector3 (-obstacleZone.x, obstacleZone.y); }
		}

		protected Vector3 obstaclePositionRight {
			get { return transform.position + new Vector3 (obstacleZone.x, obstacleZone.y); }
		}

		/// <summary>
		/// A wall in the obstacle zone on the side it faces.
		/// </summary>
		public bool isObstacle {
			get {
				// Facing left at (0, 0) with zone (1, 0, 0.5, 1), the box runs from (-1.25, -0.5)
				// to (-0.75, 0.5); a Direction.x of zero counts as right.
				Vector2 p = Direction.x < 0 ? obstaclePositionLeft : obstaclePositionRight;
				Vector2 half = obstacleZone.size * 0.5f;
				return Physics2D.OverlapArea (p - half, p + half, LayersManager.LAYER_MASK_WALL) != null;
			}
		}

		public bool isGuyInArea {
			get {
				Vector2 c = (Vector2)transform.position + areaCenter;
				// range and width are half sizes, so 5 and 1 give a 10 by 2 box around the centre;
				// the circle uses range as its radius.
				Collider2D coll = rectArea
					? Physics2D.OverlapArea (c - new Vector2 (range, width), c + new Vector2 (range, width), LayersManager.LAYER_MASK_PLAYER)
					: Physics2D.OverlapCircle (c, range, LayersManager.LAYER_MASK_PLAYER);
				Guy guy = coll == null ? null : coll.GetComponent<Guy> ();
				return guy != null && !guy.isDie;
			}
		}

		public string clip {
			get { return anim.clip; }
		}

		public virtual void Start ()
		{
			// GetType gives the runtime class, so a subclass loads clips under its own name, and
			// EnemyThug itself uses EnemyThug_clips.
			anim = new Playback (gameObject, GetType ().Name + "_clips");
		}

		public virtual void Update ()
		{
			anim.Update (Time.deltaTime);
			transform.position += Direction * speedMove * Time.deltaTime;
		}

		public virtual void OnDrawGizmos ()
		{
		}

		/// <summary>
		/// Turns to the nearest living player.
		/// </summary>
		public void DirectToGuy ()
		{
			// Nearest by horizontal distance only; height is ignored.
			Guy guy = FindObjectsOfType<Guy> ().Where (g => !g.isDie)
				.OrderBy (g => Mathf.Abs (g.transform.position.x - transform.position.x)).FirstOrDefault ();
			if (guy != null)
				Direction = new Vector3 (guy.transform.position.x < transform.position.x ? -1 : 1, 0);
		}

		public virtual void SetAnimationIdle ()
		{
			anim.SetAnimationClip ("Idle", 0);
			speedMove = 0;
		}
	}
}
