using System.Linq;
using UnityEngine;

namespace Calretro.Game.Inputs
{
	/// <summary>
	/// One player's device. Its inputs are named after it: "K" is the keyboard and "J1" to "J3" the
	/// joypads, so "J1Jump", "KVertical" and so on.
	/// </summary>
	public class MultiPlayerControl
	{
		public readonly string device;

		public MultiPlayerControl (string device)
		{
			this.device = device;
		}

		public bool IsJump { get { return Input.GetButton (device + "Jump"); } }

		public bool IsThrow { get { return Input.GetButton (device + "Throw"); } }

		public bool IsBack { get { return Input.GetButtonDown (device + "Back"); } }

		public bool up { get { return Input.GetAxis (device + "Vertical") > 0.5f; } }

		public bool down { get { return Input.GetAxis (device + "Vertical") < -0.5f; } }

		public Vector3 horizontal { get { return new Vector3 (Input.GetAxis (device + "Horizontal"), 0); } }

		/// <summary>
		/// True for two controls of the same device; a null control matches nothing.
		/// </summary>
		public static bool Compare (MultiPlayerControl a, MultiPlayerControl b)
		{
			return a != null && b != null && a.device == b.device;
		}
	}

	public class InputControl
	{
		public static readonly InputControl instance = new InputControl ();

		public readonly MultiPlayerControl keyboardAll = new MultiPlayerControl ("K");
		public readonly MultiPlayerControl[] joypads = {
			new MultiPlayerControl ("J1"), new MultiPlayerControl ("J2"), new MultiPlayerControl ("J3")
		};
		public readonly ControllerHandling controlHandling;

		InputControl ()
		{
			controlHandling = new ControllerHandling (joypad);
		}

		/// <summary>
		/// The first joypad, which also drives the menus.
		/// </summary>
		public MultiPlayerControl joypad { get { return joypads [0]; } }

		/// <summary>
		/// The control whose jump was pressed this frame, else null.
		/// </summary>
		public MultiPlayerControl actionPressed {
			get { return joypads.Prepend (keyboardAll).FirstOrDefault (c => Input.GetButtonDown (c.device + "Jump")); }
		}

		public static bool isKeyBack (MultiPlayerControl keyboard)
		{
			return keyboard.IsBack;
		}
	}

	/// <summary>
	/// The menu buttons of a controller (A, B, Start), each true in the frame it is pressed.
	/// </summary>
	public class ControllerHandling
	{
		readonly MultiPlayerControl control;

		public ControllerHandling (MultiPlayerControl control)
		{
			this.control = control;
		}

		public bool IsButton (string name)
		{
			return Input.GetButtonDown (control.device + name);
		}

		public bool JoyStartPress { get { return IsButton ("Start"); } }
	}
}
