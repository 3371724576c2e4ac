/*
 * Shows either the left or the right shield child by facing and sets whether both kill the player.
 * Start finds the "left" and "right" children and hides both until a direction is set.
 */
using UnityEngine;
using Calretro.Game.Units.Enemys;

namespace Calretro.Game.Units.Bosses.L4
{
	public class Bossl4Shield : MonoBehaviour
	{
		Bossl4ShieldUnit shieldLeft,
						shieldRight;
		
		public Vector2 direction {
			set {
				// Only a negative x shows the left shield; zero counts as facing right.
				if (value.x < 0) {
					shieldLeft.gameObject.SetActive (true);
					shieldRight.gameObject.SetActive (false);
				} else {
					shieldLeft.gameObject.SetActive (false);
					shieldRight.gameObject.SetActive (true);
				}
			}
		}

		public bool isKillPlayer {
			set {
				shieldLeft.isKillPlayer = value;
				shieldRight.isKillPlayer = value;
			}
		}

		public void Start ()
		{
			Transform child = transform.FindChild ("left");
			if (child != null) 
			{
				shieldLeft = child.GetComponent <Bossl4ShieldUnit> ();	
			}

			child = transform.FindChild ("right");
			if (child != null) 
			{
				shieldRight = child.GetComponent <Bossl4ShieldUnit> ();	
			}

			shieldLeft.gameObject.SetActive (false);
			shieldRight.gameObject.SetActive (false);
		}
	} // CLASS
}
