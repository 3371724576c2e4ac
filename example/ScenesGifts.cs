/*
 * Builds the crates and coins scenes. Crate makes a trigger with a sprite child and a hidden open
 * child, and the caller adds the box component. In the crates scene the player has three inactive
 * guns. The coins scene resets the shop's coin count and adds pool and map managers. extra reads
 * the player's managers or the coin total.
 */
using Calretro.Game.Guns;
using Calretro.Game.SaveDatas.Map;
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.Units.Boxs;
using Calretro.Game.Units.CollectGift;
using Calretro.Game.Units.Player;
using Calretro.SaveDatas.PrefabsResources;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameObject Crate (string name, float x, string sprite)
	{
		var crate = Obj (name, null, x, 0);
		Obj (sprite, crate).AddComponent<SpriteRenderer> ();
		Obj ("open", crate, 0, 0, false).AddComponent<SpriteRenderer> ();
		crate.AddComponent<BoxCollider2D> ().isTrigger = true;
		return crate;
	}

	/// <summary>A player with three guns, a jetpack crate, a weapon crate and an extra life to his right.</summary>
	static void Crates ()
	{
		Guy guy = Player ("guy", 0, 0);
		var guns = Obj ("guns", guy.gameObject);
		foreach (var gun in new [] { "pistol", "shotgun", "rocket" })
			Obj (gun, guns, 0, 0, false).AddComponent<Gun> ();
		Crate ("crate_jet", 3, "i_jetpack").AddComponent<BoxJetPack> ();
		Crate ("crate_gun", 6, "crate_gun").AddComponent<BoxWeapon> ();
		var life = Obj ("life", null, 9, 0);
		life.AddComponent<BoxCollider2D> ().isTrigger = true;
		life.AddComponent<BoxResurrection> ();
		extra = () => string.Format ("guy: jetpack {0}, fuel {1}, weapon {2}, extra life {3}, dead {4}\n", guy.mgJet.isJetPack,
			guy.mgJet.fuelCount, guy.mgGuns.current ? guy.mgGuns.current.name : "none", guy.mgResurrect.isActive, guy.isDie);
	}

	/// <summary>A player, a coin worth 5 and a coin worth 3 to 5 that shows its value, the pool and the map; no coins yet.</summary>
	static void Coins ()
	{
		// Reset to zero so the printed count covers only the coins collected in this run.
		ShopManager.instance.allCollectedCoints = 0;
		Player ("guy", -5, 0);
		var show = Obj ("coin_show", null, 0, 0, false);
		// One inactive text child per value, named 3, 4 and 5 and reading +3, +4 and +5.
		for (int value = 3; value <= 5; value++)
			Obj (value.ToString (), show, 0, 1, false).AddComponent<Text> ().text = "+" + value;
		var coin = Obj ("coin_5", null, 2, 0).AddComponent<CoinGift> ();
		// This coin's range is 5 to 5; the other coin's range is 3 to 5, and only that coin has
		// showWhenCollect.
		coin.value = new CoinGift.CoinValue { from = 5, to = 5 };
		coin = Obj ("coin_3_5", null, 5, 0).AddComponent<CoinGift> ();
		coin.value = new CoinGift.CoinValue { from = 3, to = 5 };
		coin.showWhenCollect = show;
		Obj ("pool").AddComponent<PoolManager> ();
		Obj ("map").AddComponent<MapManager> ();
		extra = () => "coins: " + ShopManager.instance.allCollectedCoints + "\n";
	}
}
