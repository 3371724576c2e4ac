/*
 * Builds the shop scene: a shop UI with coin text, two categories with their item groups, arrow
 * images and a UIShopManager wired to them, then a shop trigger and a player at the same point.
 * extra prints whether the shop is open, the coin text, the active item group and the items active
 * in the hierarchy.
 */
using MyExtends;
using System.Linq;
using Calretro.Game.Gui.Shop;
using Calretro.Game.Gui.Shop.Buy;
using Calretro.Game.SaveDatas.Shop;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each item gets image_ON, image_OFF, got_it and buy children, an inactive animated
	/// buy_showonce, a price text, and a CurrentBuy holding its price.
	/// </summary>
	static void Item (GameObject category, string name, int price)
	{
		var item = Obj (name, category);
		foreach (var part in new [] { "image_ON", "image_OFF", "got_it", "buy" })
			Obj (part, item);
		Obj ("buy_showonce", item, 0, 0, false).AddComponent<Animator> ();
		Obj ("price", item).AddComponent<Text> ();
		item.AddComponent<CurrentBuy> ().price = price;
	}

	/// <summary>A shop zone with a player in it, and the shop screen: two categories of items, 100 coins.</summary>
	static void Shop ()
	{
		ShopManager.instance.allCollectedCoints = 100;
		var ui = Obj ("shop_ui");
		var coins = Obj ("coins", ui).AddComponent<Text> ();
		var categories = Obj ("category", ui);
		Obj ("c_1_weapons", categories);
		Obj ("c_2_armors", categories, 0, 0, false);
		var items = Obj ("items", ui);
		var units = Obj ("units", items);
		var weapons = Obj ("weapons", units);
		Item (weapons, "pistol", 30);
		Item (weapons, "rifle", 80);
		Item (weapons, "laser", 150);
		var armors = Obj ("armors", units, 0, 0, false);
		Item (armors, "vest", 100);
		Item (armors, "helmet", 20);
		// Each entry names a parent and a child: category/arrow_up adds arrow_up, with an Image,
		// under the category object found through Find.
		foreach (var arrow in new [] { "category/arrow_up", "category/arrow_down", "items/arrow_left", "items/arrow_right" })
			Obj (arrow.Split ('/') [1], Find (arrow.Split ('/') [0])).AddComponent<Image> ();
		var manager = ui.AddComponent<UIShopManager> ();
		manager.coins = coins;
		(manager.category = categories.AddComponent<UIShopCategory> ()).clickProperty = new ArrowClick ();
		(manager.items = items.AddComponent<UIShopItems> ()).clickProperty = new ArrowClick ();
		Obj ("shop").AddComponent<ShopTrigger> ().trigger.size = new Vector2 (4, 2);
		Player ("guy", 0, 0);
		extra = () => string.Format ("shop open {0}; coins {1}; category {2}; item {3}\n", manager.IsOpen, coins.text,
			string.Join (",", units.transform.ToList ().Where (g => g.activeSelf).Select (g => g.name)),
			string.Join (",", Engine.Objects.Where (g => g.GetComponent<CurrentBuy> () != null && g.activeInHierarchy).Select (g => g.name)));
	}
}
