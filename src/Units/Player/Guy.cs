using UnityEngine;
using Calretro.Game.ContainerMulti;
using Calretro.Game.Inputs;

namespace Calretro.Game.Units.Player
{
	/// <summary>
	/// The player, driven by his device: in co-op the one of the container with his number, else
	/// the keyboard. A kill marks him dead, unless he has an extra life to spend.
	/// </summary>
	public class Guy : MonoBehaviour
	{
		public int playerNumber = 1;

		public MultiPlayerControl control;

		public Container mgMultiContainer;

		public GuyJetManager mgJet = new GuyJetManager ();

		public GuyResurrectManager mgResurrect = new GuyResurrectManager ();

		public GuyGunsManager mgGuns;

		public bool isDie { get; private set; }

		public bool IsControlUp { get { return control.up; } }

		public bool IsControlDown { get { return control.down; } }

		public bool IsControlJump { get { return control.IsJump; } }

		public Vector3 ControlHorizontal { get { return control.horizontal; } }

		public void Awake ()
		{
			mgGuns = new GuyGunsManager (this);
			if (ContainerMulitPlayer.instance != null)
				mgMultiContainer = ContainerMulitPlayer.instance.containers.Find (c => c.playerNumber == playerNumber);
			control = mgMultiContainer != null ? mgMultiContainer.control : InputControl.instance.keyboardAll;
		}

		public void Kill ()
		{
			if (mgResurrect.isActive)
				mgResurrect.isActive = false;
			else
				isDie = true;
		}
	}
}
