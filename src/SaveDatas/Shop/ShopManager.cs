namespace Calretro.Game.SaveDatas.Shop
{
	public enum CategoryType
	{
		weapons
	}

	/// <summary>
	/// The shop's save data: the coins collected, which the shop spends.
	/// </summary>
	public class ShopManager
	{
		public static readonly ShopManager instance = new ShopManager ();

		public int allCollectedCoints;

		public void OnAddedCoins (int count)
		{
			allCollectedCoints += count;
		}
	}
}
