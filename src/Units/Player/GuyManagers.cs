using System.Collections.Generic;
using MyExtends;
using Calretro.Game.Guns;
using Calretro.Game.Units.Boxs;

namespace Calretro.Game.Units.Player
{
	/// <summary>
	/// The guy's jetpack, given by a crate with the crate's fuel.
	/// </summary>
	public class GuyJetManager
	{
		public bool isJetPack;
		public int fuelCount;

		public BoxJetPack GetJet {
			set {
				isJetPack = true;
				fuelCount = value.fuelCount;
			}
		}
	}

	/// <summary>
	/// The guy's extra life.
	/// </summary>
	public class GuyResurrectManager
	{
		public bool isActive;

		public void OnTakeResurrect ()
		{
			isActive = true;
		}
	}

	/// <summary>
	/// The guy's weapons: the guns under his "guns" child, one armed at a time.
	/// </summary>
	public class GuyGunsManager
	{
		readonly Guy guy;

		public Gun current;

		public GuyGunsManager (Guy guy)
		{
			this.guy = guy;
		}

		public void OnRandomWeapon (BoxWeapon box)
		{
			List<Gun> guns = guy.transform.FindChild ("guns").ToList<Gun> ();
			current = guns [Utils.RandomRange (0, guns.Count - 1)];
			foreach (var gun in guns)
				gun.gameObject.SetActive (gun == current);
		}
	}
}
