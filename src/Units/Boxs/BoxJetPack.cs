/*
 * A gift box that, when a player opens it, gives that player's jet manager this box and, if
 * OnTrigger passed a positive count, sets its fuel to that count.
 */
using UnityEngine;
using Calretro.Game.SaveDatas.Map;
using Calretro.Game.Singleton;
using Calretro.Game.Unit;
using Calretro.Game.State;
using Calretro.Game.Units.Player;
using Calretro.Game.Guns;

namespace Calretro.Game.Units.Boxs
{
	public class BoxJetPack : BoxGift
	{
		public GameObject throwJet;
		public GameObject smoke;

		public int fuelCount = 5;

		public string spriteName = "i_jetpack";

		public bool isNoRespawn;

		int newFuelCount = -1;

		public BoxJetPack ()
		{
			
		}

		public void Awake ()
		{
			SetOpenCloseObjects (transform.FindChild (spriteName).gameObject, 
				(Collider2D other)=> 
				{
				if (other != null && other.tag == "Player") 
				{
					Guy g = other.GetComponent <Guy> ();
					g.mgJet.GetJet = this;
					if (newFuelCount > 0) 
					{
						g.mgJet.fuelCount = newFuelCount;
					}
				}
			}
			);
		}

		public void OnTrigger (Collider2D coli, int count)
		{
			OnTriggerEnter2D (coli);
			// Stored after the trigger call, which only records the collider; the callback reads
			// it later, when the open state runs.
			newFuelCount = count;
		}
	} // CLASS
}
