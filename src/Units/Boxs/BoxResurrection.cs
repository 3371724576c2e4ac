/*
 * A pickup that gives the touching Guy a resurrection through mgResurrect, returning true only
 * when a Guy was hit and had none active.
 */
using UnityEngine;
using Calretro.Game.Unit;
using Calretro.Game.State;
using Calretro.Game.SaveDatas.Map;
using Calretro.Game.Singleton;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Units.Boxs
{
	public class BoxResurrection : ICollect
	{
		public override bool OnActionTake (Collider2D hit)
		{
			Guy g = hit.GetComponent <Guy> ();
			if (g != null) 
			{
				if (!g.mgResurrect.isActive) {
					g.mgResurrect.OnTakeResurrect ();	
					return true;
				}
			}

			return false;
		}

	} // CLASS
}
