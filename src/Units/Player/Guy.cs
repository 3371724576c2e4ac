using UnityEngine;
using Calretro.Game.ContainerMulti;
using Calretro.Game.Inputs;

namespace Calretro.Game.Units.Player
{
	/// <summary>
	/// The player, driven by his device: in co-op the one of the container with his number, else
	/// the keyboard. A kill marks him dead.
	/// </summary>
	public class Guy : MonoBehaviour
	{
		public int playerNumber = 1;

		public MultiPlayerControl control;

		public Container mgMultiContainer;

		public bool isDie { get; private set; }

		public bool IsControlUp { get { return control.up; } }

		public bool IsControlDown { get { return control.down; } }

		public bool IsControlJump { get { return control.IsJump; } }

		public Vector3 ControlHorizontal { get { return control.horizontal; } }

		public void Awake ()
		{
			if (ContainerMulitPlayer.instance != null)
				mgMultiContainer = ContainerMulitPlayer.instance.containers.Find (c => c.playerNumber == playerNumber);
			control = mgMultiContainer != null ? mgMultiContainer.control : InputControl.instance.keyboardAll;
		}

		public void Kill ()
		{
			isDie = true;
		}
	}
}
