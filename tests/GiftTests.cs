/*
 * Plays the crates and coins scenes by moving players along the x axis and running frames, then
 * checks what each crate or coin has given. Start loads a scene, keeps the first player in a
 * static field and runs a frame. MoveTo puts a player at an x on y 0 and runs two frames so the
 * pickup there can take effect.
 */
using MyExtends;
using Calretro.Game.ContainerMulti;
using Calretro.Game.SaveDatas.Shop;
using Calretro.Game.Units.Boxs;
using Calretro.Game.Units.CollectGift;
using Calretro.Game.Units.Player;
using UnityEngine;
using Xunit;

public class GiftTests
{
	static Guy guy;

	static void Start (string scene)
	{
		Scenes.Start (scene);
		guy = Scenes.Find ("guy").GetComponent<Guy> ();
		Engine.Run (1);
	}

	static void MoveTo (Guy who, float x)
	{
		who.transform.position = new Vector3 (x, 0);
		Engine.Run (2);
	}

	[Fact]
	public void CratesGiveTheJetpackAWeaponAndAnExtraLifeThatIsSpentInsteadOfDying ()
	{
		Start ("crates");
		MoveTo (guy, 3);
		Assert.True (guy.mgJet.isJetPack);
		Assert.Equal (5, guy.mgJet.fuelCount);
		Assert.False (Scenes.Find ("i_jetpack").activeSelf);
		var open = Scenes.Find ("crate_jet/open").GetComponent<SpriteRenderer> ();
		Assert.True (open.gameObject.activeSelf);
		// In the 200 frames after these 90 the open sprite must at least once be disabled while
		// its object is still active, and its object must be inactive at the end.
		Engine.Run (90);
		bool blinked = false;
		for (int i = 0; i < 200; i++, Engine.Run (1))
			blinked |= !open.enabled && open.gameObject.activeSelf;
		Assert.True (blinked);
		Assert.False (open.gameObject.activeSelf);
		MoveTo (guy, 6);
		Assert.Contains (guy.mgGuns.current.name, new [] { "pistol", "shotgun", "rocket" });
		// Exactly one gun under guy/guns may be active.
		Assert.Single (Scenes.Find ("guy/guns").transform.ToList (), g => g.activeSelf);
		MoveTo (guy, 9);
		Assert.True (guy.mgResurrect.isActive);
		Assert.DoesNotContain (Engine.Objects, g => g.name == "life");
		// The extra life absorbs the first kill and is used up, so the second kill is fatal.
		guy.Kill ();
		Assert.False (guy.isDie);
		Assert.False (guy.mgResurrect.isActive);
		guy.Kill ();
		Assert.True (guy.isDie);
	}

	[Fact]
	public void ACrateTakesOnlyTheFirstPlayerUntilItClosesAgainAsItDoesForACoOpPlayer ()
	{
		Start ("crates");
		Guy second = Scenes.Player ("second", 20, 0, 2);
		Scenes.Obj ("laser", Scenes.Obj ("guns", second.gameObject)).AddComponent<Calretro.Game.Guns.Gun> ();
		guy.mgMultiContainer = new Container (null, 0, 1);
		// The first player takes the jetpack crate through a direct trigger with 9, which the fuel
		// count then shows, and the second player arriving later gets nothing.
		Scenes.Find ("crate_jet").GetComponent<BoxJetPack> ().OnTrigger (guy.GetComponent<Collider2D> (), 9);
		MoveTo (second, 3);
		Assert.Equal (9, guy.mgJet.fuelCount);
		Assert.False (second.mgJet.isJetPack);
		MoveTo (guy, 6);
		MoveTo (second, 6);
		Assert.NotNull (guy.mgGuns.current);
		Assert.Null (second.mgGuns.current);
		// Once the second player is away and 5 * 60 frames pass, the gun crate is closed again,
		// and this time he gets his own laser.
		MoveTo (second, 20);
		Engine.Run (5 * 60);
		Assert.True (Scenes.Find ("crate_gun/crate_gun").activeSelf);
		MoveTo (second, 6);
		Assert.Equal ("laser", second.mgGuns.current.name);
	}

	[Fact]
	public void ASecondExtraLifeIsRefusedWhileOneIsActive ()
	{
		Start ("crates");
		// With a life already taken by hand, the crate's life is refused and stays in the scene,
		// while the kill is still absorbed.
		guy.mgResurrect.OnTakeResurrect ();
		MoveTo (guy, 9);
		Assert.True (Scenes.Find ("life"));
		guy.Kill ();
		Assert.False (guy.isDie);
	}

	[Fact]
	public void CoinsAreCollectedOnceFixedOrRandomShownForTwoSecondsUntilResurrected ()
	{
		Start ("coins");
		MoveTo (guy, 2);
		Assert.Equal (5, ShopManager.instance.allCollectedCoints);
		Assert.False (Scenes.Find ("coin_5").activeSelf);
		// Standing on the collected coin for more frames must not count it again.
		Engine.Run (10);
		Assert.Equal (5, ShopManager.instance.allCollectedCoints);
		MoveTo (guy, 5);
		// The second coin's worth is random between 3 and 5, and its popup clone must show exactly
		// the child named after that number.
		int value = ShopManager.instance.allCollectedCoints - 5;
		Assert.InRange (value, 3, 5);
		var shown = Scenes.Find ("coin_show(Clone)");
		Assert.Single (shown.transform.ToList (), g => g.activeSelf);
		Assert.True (Scenes.Find ("coin_show(Clone)/" + value).activeSelf);
		// Counting MoveTo's two frames, the popup is still on after 117 frames and off by 127,
		// bracketing the 120 frames of two seconds at the 60 frames a second the tests count with.
		Engine.Run (115);
		Assert.True (shown.activeSelf);
		Engine.Run (10);
		Assert.False (shown.activeSelf);
		MoveTo (guy, 2);
		// The player is put back on the first coin, OnResurrection restores it, and two frames
		// later it is collected again for another 5.
		Scenes.Find ("coin_5").GetComponent<CoinGift> ().OnResurrection ();
		Engine.Run (2);
		Assert.Equal (10 + value, ShopManager.instance.allCollectedCoints);
	}
}
