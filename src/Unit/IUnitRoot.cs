using UnityEngine;

namespace Calretro.Game.Unit
{
	/// <summary>
	/// What guns and behaviour trees read of the unit that carries them.
	/// </summary>
	public interface IUnitRoot
	{
		Vector3 Direction { get; set; }

		bool isJumped { get; }

		bool isShoots { get; }

		bool IsMoved { get; }

		bool IsGrounded { get; }

		GameObject gObject { get; }
	}
}
