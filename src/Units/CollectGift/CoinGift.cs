/*
 * A coin that pays out once the player comes within radius: Update checks a circle on the player
 * layer, then hands ShowCollect to PoolManager and disables itself, so it pays once until
 * OnResurrection. ShowCollect pulls an optional effect, credits coins to MapManager, hides the
 * coin and returns the effect to the pool two seconds later.
 */
using UnityEngine;
using System.Collections;
using Calretro.Game.Singleton;
using Calretro.SaveDatas.PrefabsResources;
using Calretro.Game.SaveDatas.Map;
using Calretro.Game.Unit;
using System;

namespace Calretro.Game.Units.CollectGift
{
	public class CoinGift : MonoBehaviour, IUnitRoot
	{
		[Serializable]
		public struct CoinValue
		{
			public int from;
			public int to;
		}
		public CoinValue value;

		public float radius = 1;

		public GameObject showWhenCollect;

		public bool IsActive {
			get;
			protected set;
		}

		bool isGuyRange {
			get {
				Collider2D coll = Physics2D.OverlapCircle (transform.position, radius, LayersManager.LAYER_MASK_PLAYER);
				return coll != null;
			}
		}

		#region ### UnitRootData ###
		public virtual Vector3 Direction {
			get {
				return Vector3.zero;
			}

			set {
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

		public virtual bool IsMoved {
			get {
				return false;
			}
		}

		public virtual bool IsGrounded {
			get {
				return false;
			}
		}

		public virtual GameObject gObject {
			get {
				return gameObject;
			}
		}
		#endregion

		public void Start ()
		{
			IsActive = true;
		}

		public void OnDrawGizmosSelected ()
		{
			Gizmos.color = Color.grey;
			Gizmos.DrawWireSphere (transform.position, radius);
		}

		public virtual void OnResurrection ()
		{
			this.gameObject.SetActive (true);
			enabled = true;
			IsActive = true;
		}

		public void Update ()
		{
			if (isGuyRange) {
				// Runs on PoolManager because a coroutine on this object would stop once
				// ShowCollect deactivates it, skipping the cleanup after the wait.
				PoolManager.Instance.StartCoroutine (ShowCollect ());
				enabled = false;
			}
		}

		IEnumerator ShowCollect ()
		{
			GameObject show = null;
			GameObject additional = null;
			if (showWhenCollect != null) {
				show = PoolManager.Instance.Pull (showWhenCollect, this.transform.position, Quaternion.identity);
			}
				
			// Equal bounds pay a fixed amount and need no child of the effect.
			if (value.from - value.to == 0)
			{
				SingleDontDestroy<MapManager>.instance
					.OnCollectCoins (value.from);
			} else
			{
				int randomValue = Utils.RandomRange (value.from, value.to);

				// The effect needs a child named after the rolled value: from 1 and to 3 with a
				// roll of 2 turns on child "2".
				additional = show.transform.FindChild (randomValue.ToString ()).gameObject;
				additional.SetActive (true);
				SingleDontDestroy<MapManager>.instance
					.OnCollectCoins (randomValue);
			}

			IsActive = false;
			this.gameObject.SetActive (false);
			yield return new WaitForSeconds (2);
			if (additional) {
				additional.SetActive (false);
			}
			if (show) {
				PoolManager.Instance.Push (show);
			}
		}
	} // CLASS
}
