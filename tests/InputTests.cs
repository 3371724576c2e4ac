/*
 * Checks InputControl's devices: Compare matches a device only with itself and never with null,
 * and actionPressed names a device only in the frame of its press.
 */
using Calretro.Game.Inputs;
using UnityEngine;
using Xunit;

public class InputTests
{
	[Fact]
	public void CompareMatchesOnlyTheSameDeviceAndNeverNull ()
	{
		var input = InputControl.instance;
		Assert.True (MultiPlayerControl.Compare (input.joypad, input.joypads [0]));
		Assert.False (MultiPlayerControl.Compare (input.keyboardAll, input.joypad));
		Assert.False (MultiPlayerControl.Compare (null, input.keyboardAll));
		Assert.False (MultiPlayerControl.Compare (null, null));
	}

	[Fact]
	public void ActionPressedOnlyInTheFrameOfThePressNotWhileHeld ()
	{
		Engine.Reset ();
		var input = InputControl.instance;
		Engine.SetInput ("J2Jump", 1);
		// The press shows in actionPressed at once, before any frame runs.
		Assert.Same (input.joypads [1], input.actionPressed);
		Engine.Run (1);
		Assert.True (input.joypads [1].IsJump);
		Assert.Null (input.actionPressed);
	}
}
