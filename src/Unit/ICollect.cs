using UnityEngine;

namespace Calretro.Game.Unit
{
	/// <summary>
	/// A pickup: the player touching it is offered to OnActionTake; once taken, the pickup goes.
	/// </summary>
	public abstract class ICollect : MonoBehaviour
	{
		public abstract bool OnActionTake (Collider2D hit);

		public void OnTriggerEnter2D (Collider2D other)
		{
			if (other.tag == "Player" && OnActionTake (other))
				Destroy (gameObject);
		}
	}
}
