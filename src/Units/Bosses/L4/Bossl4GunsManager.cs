/*
 * Holds the boss's gun children: Start gathers each child Gun, makes the parent's IUnitRoot its
 * owner and keeps the one named DIZZY_GUN out of the selectable list. A gun is activated by index
 * or at random, fired on animation events and hidden again, so currentGunName and OnShoot need a
 * gun activated and not yet hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using Calretro.Game.Unit;
using Calretro.Game.Guns;
using Calretro.Game.Singleton;
using Calretro.SaveDatas.PrefabsResources;

namespace Calretro.Game.Units.Bosses.L4
{
	public class Bossl4GunsManager : MonoBehaviour
	{
		static readonly string DIZZY_GUN = "gun dizzy";

		List<Gun> guns = new List<Gun> ();
		Gun currentGun;
		Gun gunDizzy;

		public string currentGunName {
			get {
				return currentGun.name;
			}
		}

		public void OnSelectedActiveGun (int i)
		{
			currentGun = guns [i];
			currentGun.gameObject.SetActive (true);
		}

		public void OnRandomActiveGun ()
		{
			
			// Utils.RandomRange includes its upper bound, so every gun can be chosen.
			currentGun = guns [Utils.RandomRange (0, guns.Count - 1)];
			currentGun.gameObject.SetActive (true);
		}

		public void OnHideGun ()
		{
			currentGun.gameObject.SetActive (false);
			// Cleared, so the next attack has to activate a gun again.
			currentGun = null;
		}

		public void OnShootDizzyGunEvent (string pointName)
		{
			Debug.LogFormat (" --- name: {0}", pointName);
			gunDizzy.OnShotCurrentPointName (pointName);
		}

		/// <summary>
		/// Wywolywane przez playbacka w trakcie animacji.
		/// </summary>
		public void OnShoot ()
		{
			currentGun.OnShot ();
		}

		public void Start ()
		{
			Gun gun = null;
			IUnitRoot root = transform.parent.GetComponent<IUnitRoot> ();

			foreach (Transform child in transform) {

				gun = child.GetComponent<Gun> ();
				if (gun != null) 
				{
					if (gun.name != DIZZY_GUN) 
					{
						guns.Add (gun);
						gun.unitArms = root;
					} else 
					{
						gunDizzy = gun;
						gunDizzy.unitArms = root;
					}
				}
			}
		}
	}
}
