using UnityEngine;
using Calretro.Game.Gui.MobileGUI.Level.Completed;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Units.Teleports
{
	/// <summary>
	/// The level's exit: the first living player in its zone starts the completed screen, which
	/// takes the scene names from here.
	/// </summary>
	public class TeleBetweenLevels : MonoBehaviour
	{
		public string menuSceneName = "menu";
		public string nextSceneName;
		public TeleBetweenPoints.Trigger trigger;

		bool isUsed;

		public void Update ()
		{
			if (isUsed)
				return;
			Vector2 p = (Vector2)transform.position + trigger.position;
			foreach (var coll in Physics2D.OverlapAreaAll (p - trigger.size * 0.5f, p + trigger.size * 0.5f, LayersManager.LAYER_MASK_PLAYER)) {
				Guy guy = coll.GetComponent<Guy> ();
				if (guy != null && !guy.isDie) {
					isUsed = true;
					CompletedUI.instance.OnFadeStart ();
					return;
				}
			}
		}
	}
}
