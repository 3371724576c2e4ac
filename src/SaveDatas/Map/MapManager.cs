using System.Collections.Generic;
using Calretro.Game.Fx;
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.Singleton;

namespace Calretro.Game.SaveDatas.Map
{
	/// <summary>
	/// The player's progress, kept across scenes: the levels finished and the coins collected.
	/// </summary>
	public class MapManager : SingleDontDestroy<MapManager>
	{
		public readonly HashSet<string> finishedLevels = new HashSet<string> ();

		public void FinishLevel ()
		{
			finishedLevels.Add (FxLoaderView.currentLevelName);
		}

		/// <summary>
		/// The coins collected in levels are the coins the shop spends.
		/// </summary>
		public void OnCollectCoins (int count)
		{
			ShopManager.instance.OnAddedCoins (count);
		}
	}
}
