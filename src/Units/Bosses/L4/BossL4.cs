/*
 * Drives a boss that stands or shuffles in place, fires a chosen gun and charges with a lethal
 * shield. Its phase is kept as keys in msgs (run, hit wall, dizzy), not an enum: animation events
 * such as OnEndShootEvent, OnEndHitWallEvent and OnEndDizzyEvent add or remove keys, and the is*
 * properties report them. The guns child picks, shows, fires and hides guns, and the shield child
 * follows Direction and turns lethal only in the run clip. Start must run before anything uses
 * gunManager or shield.
 */
using UnityEngine;
using System.Collections.Generic;
using Calretro.Game.Singleton;
using Calretro.SaveDatas.PrefabsResources;
using Calretro.Game.Unit;
using Calretro.Game.Units.Enemys;
using Calretro.Game.Units.Enemys.Thug;

namespace Calretro.Game.Units.Bosses.L4
{
	public class BossL4 : EnemyThug
	{
		static readonly string MSG_RUN = "run";
		static readonly string MSG_HIT_WALL = "hit wall";
		static readonly string MSG_DIZZY = "dizzy";

		[HideInInspector]
		public bool viewBasicData;

		[HideInInspector]
		public bool viewHist;

		[HideInInspector]
		public bool viewObstacle;

		public float timeIdlStay = 10;
		public float chargeSpeedMove = 3;
		public float stopChargeTime = 2;
		/// <summary>
		/// A negative value makes PrepareGun pick a random gun; zero or more picks that index in
		/// the gun manager's list, which follows the child order under guns.
		/// </summary>
		public int  tymczasownikAttack = -1;

		protected Bossl4GunsManager gunManager;
		protected Bossl4Shield shield;

		/// <summary>
		/// Only the keys matter and every value is null; Dictionary.Add throws on a duplicate key,
		/// so each Add here relies on the key being absent.
		/// </summary>
		protected Dictionary<string, object> msgs = new Dictionary<string, object>();

		protected float randomTimeState;
		protected float currentTimeToAttack;
		protected int idSelectedAnim;
		protected bool isIdleAnim;
		protected bool prepareGun;

		public override Vector3 Direction {
			get {
				return base.Direction;
			}

			// Forwarding to the shield keeps the active shield half on the side the boss faces.
			set {
				shield.direction = value;
				base.Direction = value;
			}
		}

		public bool isStillHitWall {
			get {
				return msgs.ContainsKey (MSG_HIT_WALL);
			}
		}

		public bool isDizzy {
			get {
				return msgs.ContainsKey (MSG_DIZZY);
			}
		}

		public bool isCharge {
			get {
				return msgs.ContainsKey (MSG_RUN);
			}
		}

		/// <summary>
		/// Reading this advances the countdown by one frame's deltaTime, so it must be read once
		/// per frame; with timeIdlStay 10 it turns true after about ten seconds of reads and stays
		/// true until OnEndShootEvent resets it.
		/// </summary>
		public bool isAttackNormal {
			get {
				currentTimeToAttack -= Time.deltaTime;
				return currentTimeToAttack < 0;
			}
		}

		public override void OnDrawGizmos ()
		{
			Gizmos.color = Color.magenta;
			Gizmos.DrawWireCube (
				obstaclePositionLeft,
				obstacleZone.size
			);
			Gizmos.DrawWireCube (
				obstaclePositionRight,
				obstacleZone.size
			);
			// The blue outline is a box of range*2 by width*2 when rectArea is set, otherwise a
			// circle of radius range.
			Gizmos.color = Color.blue;
			if (rectArea) 
			{
				Gizmos.DrawWireCube (
					this.transform.position + (Vector3)this.areaCenter,
					new Vector3 (range * 2, width * 2)
				);	
			}
			else 
			{
				Gizmos.DrawWireSphere (
					this.transform.position + (Vector3)this.areaCenter,
					range);
			}
		}

		/// <summary>
		/// Metoda wywolywana przez playbacka, przywolana gdy atakujac
		/// zostanie wyslany event wystrzelenia
		/// </summary>
		public void OnShootEvent ()
		{
			
			gunManager.OnShoot ();
		}

		public void OnShootDizzy (string pointName)
		{
			gunManager.OnShootDizzyGunEvent (pointName);
		}

		/// <summary>
		/// Event wyslany po zakonczeniu ataku.
		/// </summary>
		public void OnEndShootEvent ()
		{
			// Only the first end event hides the gun, starts the run phase, restarts the attack
			// countdown and lets PrepareGun choose again; repeats do nothing.
			if (!msgs.ContainsKey (MSG_RUN)) 
			{
				msgs.Add (MSG_RUN, null);

				gunManager.OnHideGun ();

				currentTimeToAttack = timeIdlStay;
				prepareGun = false;
			}
		}

		/// <summary>
		/// Event na uderzenie w sciane.
		/// </summary>
		public void OnEndHitWallEvent ()
		{
			// Goes from hit wall straight to dizzy, also dropping the run key; while dizzy, more
			// wall events are ignored.
			if (!msgs.ContainsKey (MSG_DIZZY)) 
			{
				msgs.Remove (MSG_HIT_WALL);
				msgs.Remove (MSG_RUN);

				msgs.Add (MSG_DIZZY, null);
			}
		}

		/// <summary>
		/// Event wyslany po skonczeniu zachowania.
		/// </summary>
		public void OnEndDizzyEvent ()
		{
			msgs.Remove (MSG_DIZZY);
		}

		public override void Start ()
		{
			base.Start ();

			// Both children must exist with these components, or the lookups fail.
			gunManager = transform.FindChild ("guns").GetComponent<Bossl4GunsManager> ();
			shield = transform.FindChild ("shield").GetComponent<Bossl4Shield> ();

			// Runs after base.Start, so Direction already holds the base class value.
			shield.direction = Direction;
			currentTimeToAttack = timeIdlStay;

		}

		/// <summary>
		/// Wybiera losowa akcje.
		/// </summary>
		public void RandomSelectMoveIdleFromBack ()
		{
			// A new choice is made only when the last one's time runs out; between choices the
			// stored animation is just reapplied on each call.
			if (Time.time > randomTimeState) 
			{
				int t = Utils.RandomRange (0, 100);
				// A walk is always followed by idle, since !isIdleAnim forces this branch; from
				// idle, t up to 60 stays idle, 61 to 80 walks front and above 80 walks back. Idle
				// lasts 0.5 to 2.5 s and walks 0.3 to 1.5 s.
				if (t <= 60 || !isIdleAnim) {
					// idle
					this.randomTimeState = 2.5f * Utils.RandomRange (0.2f, 1f) + Time.time;
					this.idSelectedAnim = 0;
				} else if (t <= 80) {
					// walk front
					this.randomTimeState = 1.5f * Utils.RandomRange (0.2f, 1f) + Time.time;
					this.idSelectedAnim = 1;
				} else {
					// walk back
					this.randomTimeState = 1.5f * Utils.RandomRange (0.2f, 1f) + Time.time;
					this.idSelectedAnim = 2;
				}
			}

			switch (this.idSelectedAnim) {
			case 0:
				SetAnimationIdle ();
				break;

			case 1:
				SetAnimationWalkFront ();
				break;

			default:
				SetAnimationkWalkBack ();
				break;
			}
		}

		/// <summary>
		/// Przygotowuje bron do walki, co oznacza event do ustawienia 
		/// obiektu ktory jest odpowiedzialny za strzelanie.
		/// </summary>
		public void PrepareGun ()
		{
			// Only one gun is activated per attack; OnEndShootEvent clears the flag.
			if (!prepareGun) {
				prepareGun = true;

				if (tymczasownikAttack < 0) {
					gunManager.OnRandomActiveGun ();
				} else {
					gunManager.OnSelectedActiveGun (tymczasownikAttack);
				}
			}
		}

		#region ANIMACJA

		public override void SetAnimationIdle ()
		{
			this.anim.SetAnimationClip ("Idle", 0);
			this.speedMove = 0;
			// RandomSelectMoveIdleFromBack reads this flag to decide whether a walk may follow.
			this.isIdleAnim = true;
		}

		public virtual void SetAnimationWalkFront ()
		{
			this.anim.SetAnimationClip ("WalkFront", 0);
			this.speedMove = moveSpeed;
			this.isIdleAnim = false;
		}

		public virtual void SetAnimationkWalkBack ()
		{
			this.anim.SetAnimationClip ("WalkBack", 0);
			this.speedMove = -moveSpeed;
			this.isIdleAnim = false;
		}

		public virtual void SetAnimationRun ()
		{
			this.anim.SetAnimationClip ("Run", 0);
			this.speedMove = chargeSpeedMove;
			// StopRun and HitWall turn the lethal shield off again.
			shield.isKillPlayer = true;
		}

		public virtual void SetAnimationStopRun ()
		{
			this.anim.SetAnimationClip ("StopRun", 0);
			shield.isKillPlayer = false;
			// Each call moves speed stopChargeTime*deltaTime of the way to zero: speed 3,
			// stopChargeTime 2 and deltaTime 0.02 give 2.88, so it falls off roughly
			// exponentially.
			this.speedMove = Mathf.Lerp (this.speedMove, 0, stopChargeTime * Time.deltaTime);
			// Below 0.01 the charge ends: the boss turns through DirectToGuy and the run key is
			// dropped.
			if (this.speedMove <= 0.01f) 
			{
				this.DirectToGuy ();
				msgs.Remove (MSG_RUN);
			}
		}

		public virtual void SetAnimationHitWall ()
		{
			this.anim.SetAnimationClip ("HitWall", 0);
			this.speedMove = 0;
			shield.isKillPlayer = false;

			// Calling this again before OnEndHitWallEvent removes the key would make
			// Dictionary.Add throw.
			msgs.Add (MSG_HIT_WALL, null);
		}

		public virtual void SetAnimationDizzy ()
		{
			this.anim.SetAnimationClip ("Dizzy", 0);
			this.speedMove = 0;
		}

		public virtual void SetAnimationAttackNormal ()
		{
			// The clip is named after the active gun object, so PrepareGun must have run first.
			this.anim.SetAnimationClip (gunManager.currentGunName, 0);
			this.speedMove = 0;
		}

		#endregion
	}
}
