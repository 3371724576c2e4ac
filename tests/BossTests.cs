/*
 * Drives the level-4 boss in the "boss" scene frame by frame and checks its cycle of walking, gun
 * attack, charge, wall hit and dizziness, as well as its guns and shield halves. Start loads the
 * scene, keeps the boss and the player in static fields, places the player and runs one frame.
 * RunUntilClip then advances up to 600 frames until the boss's clip name starts with a given
 * prefix.
 */
using System.Collections.Generic;
using System.Linq;
using Calretro.Game.Units.Bosses.L4;
using Calretro.Game.Units.Player;
using UnityEngine;
using Xunit;

public class BossTests
{
	static BossL4 boss;
	static Guy guy;

	static void Start (float guyX, float guyY)
	{
		Scenes.Start ("boss");
		boss = Scenes.Find ("boss").GetComponent<BossL4> ();
		guy = Scenes.Find ("guy").GetComponent<Guy> ();
		guy.transform.position = new Vector3 (guyX, guyY);
		Engine.Run (1);
	}

	/// <summary>Runs frames until the boss plays a clip that starts with the given name.</summary>
	static void RunUntilClip (string clip)
	{
		// The clip is null-checked before StartsWith because the boss may not have played one yet;
		// the 600-frame cap stops a stuck boss from hanging the test, and the assert below then
		// reports the clip it stopped on.
		for (int i = 0; i < 600 && (boss.clip == null || !boss.clip.StartsWith (clip)); i++)
			Engine.Run (1);
		Assert.StartsWith (clip, boss.clip);
	}

	[Fact]
	public void TheBossPatrolsAttacksChargesHitsTheWallGetsDizzyAndPatrolsAgain ()
	{
		Start (4, 3);
		var clips = new List<string> ();
		float atWall = 0;
		for (int i = 0; i < 720; i++) {
			Engine.Run (1);
			// Only changes of clip are recorded, so the list is the sequence of distinct clips
			// played.
			if (clips.LastOrDefault () != boss.clip)
				clips.Add (boss.clip);
			if (boss.clip == "HitWall")
				atWall = boss.transform.position.x;
		}
		int attack = clips.FindIndex (c => c.StartsWith ("gun "));
		Assert.True (attack > 0, "no attack after patrolling");
		Assert.All (clips.Take (attack), c => Assert.Contains (c, new [] { "Idle", "WalkFront", "WalkBack" }));
		// Right after the gun clip must come Run, HitWall and Dizzy, then a walking or idle clip
		// again, and the boss's x while HitWall plays must lie between 5.7 and 6.
		Assert.Equal (new [] { "Run", "HitWall", "Dizzy" }, clips.Skip (attack + 1).Take (3));
		Assert.Contains (clips [attack + 4], new [] { "Idle", "WalkFront", "WalkBack" });
		Assert.InRange (atWall, 5.7f, 6f);
		Assert.False (guy.isDie);
	}

	[Fact]
	public void AFixedGunIsArmedAndItsShotKillsThePlayerInItsLine ()
	{
		Start (4, 0);
		// Setting tymczasownikAttack to 1 leads to the clip and object named gun 2, with gun 1
		// left off.
		boss.tymczasownikAttack = 1;
		RunUntilClip ("gun 2");
		Assert.True (Scenes.Find ("gun 2").activeSelf);
		Assert.False (Scenes.Find ("gun 1").activeSelf);
		// Runs until the charge starts, by which time the shot must have killed the player at y 0
		// and gun 2 must be off again.
		for (int i = 0; i < 120 && !boss.isCharge; i++)
			Engine.Run (1);
		Assert.True (guy.isDie);
		Assert.False (Scenes.Find ("gun 2").activeSelf);
	}

	[Fact]
	public void AChargeWithoutAWallBrakesAndTurnsToThePlayer ()
	{
		// With the player far to the left the charge meets no wall, so the boss plays StopRun,
		// ends the charge and must face negative x.
		Start (-20, 0);
		RunUntilClip ("StopRun");
		for (int i = 0; i < 600 && boss.isCharge; i++)
			Engine.Run (1);
		Assert.False (boss.isCharge);
		Assert.True (boss.Direction.x < 0);
	}

	[Fact]
	public void TheShieldHalfFollowsDirectionAndKillsOnlyWhileCharging ()
	{
		Start (20, 0);
		boss.Direction = new Vector3 (-1, 0);
		Assert.True (Scenes.Find ("shield/left").activeSelf);
		Assert.False (Scenes.Find ("shield/right").activeSelf);
		boss.Direction = new Vector3 (1, 0);
		Assert.False (Scenes.Find ("shield/left").activeSelf);
		Assert.True (Scenes.Find ("shield/right").activeSelf);
		guy.transform.position = boss.transform.position + new Vector3 (1, 0);
		Engine.Run (1);
		Assert.False (guy.isDie);
		// Touching the boss outside a charge leaves the player alive; once SetAnimationRun starts
		// the run, the next frame's contact kills.
		boss.SetAnimationRun ();
		Engine.Run (1);
		Assert.True (guy.isDie);
	}

	[Fact]
	public void ASecondEndOfShootAddsNoSecondCharge ()
	{
		Start (4, 3);
		RunUntilClip ("gun ");
		// Two end-of-shoot events in a row must still leave one charge, whose Run clip plays after
		// one frame.
		boss.OnEndShootEvent ();
		boss.OnEndShootEvent ();
		Assert.True (boss.isCharge);
		Engine.Run (1);
		Assert.Equal ("Run", boss.clip);
	}
}
