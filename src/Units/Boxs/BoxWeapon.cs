/*
 * A gift box that gives the opening player a random weapon and, when that player has
 * mgMultiContainer, closes itself again after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calretro.Game.Unit;
using Calretro.Game.State;
using Calretro.Game.SaveDatas.Map;
using Calretro.Game.Singleton;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Units.Boxs
{
	public class BoxWeapon : BoxGift
	{
		public const int SUPPORT_WAIT_COUNT = 3;
		public const float WAIT_TIME = 1;
		private int supportWait;

		public BoxWeapon ()
		{
	
		}
			
		public void OnStillBeOpen ()
		{
			supportWait = SUPPORT_WAIT_COUNT;
		}

		public override void Start ()
		{
			SetOpenCloseObjects (transform.FindChild ("crate_gun").gameObject, 
				(Collider2D other)=> {
					Guy g = other.GetComponent <Guy> ();
					if (g != null) 
					{
						g.mgGuns.OnRandomWeapon (this);
						if (g.mgMultiContainer != null) {
							StartCoroutine (WaitForNextClose (WAIT_TIME));
						}
					}
			}
			);
		}
		private IEnumerator WaitForNextClose (float time)
		{
			OnStillBeOpen ();
			do 
			{
				yield return new WaitForSeconds (time);
			} while (supportWait-- > 0);
			OnCloseAgain ();
		} 

	} // CLASS
}
