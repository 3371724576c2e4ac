/*
 * Tests the shop scene by simulating input and checking whether the shop is open, which UI objects
 * are active and the coin count. Each test loads the scene with Start, presses keys through Host
 * and Engine, and reads results with On and ShopManager.instance.
 */
using Calretro.Game.Gui.Shop;
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.Units.Player;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Lets three engine steps pass after loading before shop_ui is looked up.
	/// </summary>
	static UIShopManager Start ()
	{
		Scenes.Start ("shop");
		Engine.Run (3);
		return Scenes.Find ("shop_ui").GetComponent<UIShopManager> ();
	}

	static bool On (string path)
	{
		// Checks only the object's own active flag, not its parents'.
		return Scenes.Find (path).activeSelf;
	}

	[Fact]
	public void APlayerInTheZoneOpensTheShopMovesBuysWhatHeCanAffordAndLeaves ()
	{
		var shop = Start ();
		Host.Tap ("KVertical", 3);
		Assert.True (shop.IsOpen);
		Assert.True (On ("pistol"));
		Assert.False (On ("arrow_up"));
		Assert.False (On ("arrow_left"));
		Host.Tap ("KHorizontal", 3);
		Assert.True (On ("rifle"));
		Assert.True (On ("arrow_left"));
		Host.Tap ("KJump", 3);
		Assert.Equal (20, ShopManager.instance.allCollectedCoints);
		// The coin label must match the stored count after a purchase.
		Assert.Equal ("20", shop.coins.text);
		Assert.True (On ("rifle/got_it"));
		Assert.False (On ("rifle/buy"));
		Host.Tap ("KHorizontal", 3);
		Assert.True (On ("laser/image_OFF"));
		Assert.True (On ("laser/price"));
		Assert.False (On ("arrow_right"));
		Host.Tap ("KJump", 3);
		Assert.Equal (20, ShopManager.instance.allCollectedCoints);
		Assert.False (On ("laser/got_it"));
		// Holding vertical at -1 and then releasing moves down to the armor category.
		Engine.SetInput ("KVertical", -1);
		Engine.Run (3);
		Engine.SetInput ("KVertical", 0);
		Engine.Run (3);
		Assert.True (On ("c_2_armors"));
		Assert.True (On ("vest"));
		Assert.False (On ("arrow_down"));
		Host.Tap ("KHorizontal", 3);
		Assert.True (On ("helmet"));
		shop.OnButtonExit ();
		Assert.False (shop.IsOpen);
		// After exit the helmet stays shown for 60 steps, and the view is back on the vest after
		// 70 more.
		Engine.Run (60);
		Assert.True (On ("helmet"));
		Engine.Run (70);
		Assert.True (On ("vest"));
		Assert.False (On ("helmet"));
		// The up held to come back in does not also move up a category.
		Engine.SetInput ("KVertical", 1);
		Engine.Run (10);
		Engine.SetInput ("KVertical", 0);
		Engine.Run (3);
		Assert.True (shop.IsOpen);
		Assert.True (On ("c_2_armors"));
	}

	[Fact]
	public void APriceEqualToTheCoinsIsAffordable ()
	{
		Start ();
		// 30 coins buy the pistol and leave exactly 0, so a price equal to the coins is accepted.
		ShopManager.instance.allCollectedCoints = 30;
		Host.Tap ("KVertical", 3);
		Host.Tap ("KJump", 3);
		Assert.Equal (0, ShopManager.instance.allCollectedCoints);
		Assert.True (On ("pistol/got_it"));
	}

	[Fact]
	public void CoinsSpentWhileAnItemIsShownAreCheckedAtThePress ()
	{
		Start ();
		Host.Tap ("KVertical", 3);
		// The coins drop to 10 after the pistol is shown, so the buy is judged on the count at the
		// press.
		ShopManager.instance.allCollectedCoints = 10;
		Host.Tap ("KJump", 3);
		Assert.Equal (10, ShopManager.instance.allCollectedCoints);
		Assert.False (On ("pistol/got_it"));
		Assert.True (On ("pistol/image_OFF"));
	}

	[Fact]
	public void ADeadPlayerOrOneOutsideTheZoneDoesNotOpenTheShop ()
	{
		var shop = Start ();
		var guy = Scenes.Find ("guy");
		// At x 3 the player is away from the origin, where the later check places him
		// alive-then-killed.
		guy.transform.position = new Vector3 (3, 0);
		Host.Tap ("KVertical", 3);
		Assert.False (shop.IsOpen);
		guy.transform.position = Vector3.zero;
		guy.GetComponent<Guy> ().Kill ();
		Host.Tap ("KVertical", 3);
		Assert.False (shop.IsOpen);
	}
}
