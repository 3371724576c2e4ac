/*
 * Watches a box-shaped area for a living player and opens the shop when that player presses up
 * inside it. StIdle scans the area each frame and passes the first such guy to StInShop through
 * the state storage. StInShop tells UIShopManager, waits for up to be released and then waits for
 * OnGuyShopOut before going back to scanning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calretro.Game.Unit;
using Calretro.Game.Units.Teleports;
using Calretro.Game.Units.Player;
using Calretro.Game.State;
using Calretro.Game.Singleton;

namespace Calretro.Game.Gui.Shop
{
    public class ShopTrigger : MonoBehaviour
    {
        /// <summary>
        /// Its position is an offset from this object's position. Its size is the full width and
        /// height of the box.
        /// </summary>
        public TeleBetweenPoints.Trigger trigger;

        private States states;

        #region Properties
        private Vector2 TriggerPosition { get { return (Vector2)transform.position + trigger.position; } }

        protected Guy[] GuyInTelepo
        {
            get
            {
                // The box is centred on TriggerPosition. With the trigger at (10, 0) and size (2,
                // 4), the corners are (9, -2) and (11, 2).
                Vector2 p1 = TriggerPosition - trigger.size * 0.5f;
                Vector2 p2 = TriggerPosition + trigger.size * 0.5f;
                Collider2D[] allObjects = Physics2D.OverlapAreaAll(p1, p2, LayersManager.LAYER_MASK_PLAYER);
                List<Guy> alive = new List<Guy>();
                
                foreach (var obj in allObjects)
                {
                    if (obj.tag == "Player")
                    {
                        Guy guy = obj.GetComponent<Guy>();
                        // Colliders that have no Guy component, and dead guys, are skipped.
                        if (!guy || guy.isDie) continue;
                        alive.Add(guy);
                    }
                }

                return alive.ToArray();
            }
        }
        #endregion

        #region Methods
        #region Unity Methods
        public void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(TriggerPosition, trigger.size);
        }

        public void OnGuyShopOut()
        {
            states.SetMarkerBool("guy out", true);
        }

        public void Start()
        {
            states = new States(StIdle, true);
        }

        public void Update()
        {
            if(states)
                states.Update();
        }
        #endregion
        #endregion

        #region Actions
        IEnumerator<bool> StIdle()
        {
            while (true)
            {
                bool isGuyInside = false;
                // Only a guy pressing up counts. The first one in overlap order wins and the rest
                // are ignored.
                foreach (var g in GuyInTelepo)
                {
                    if (g.IsControlUp)
                    {
                        isGuyInside = true;
                        states.SetStorage("guy", g);
                        states.SetState(StInShop);
                        break;
                    }
                }
                if (isGuyInside)
                    break;

                yield return true;
            }
        }

        IEnumerator<bool> StInShop()
        {
            Guy guy = states.GetStorageAndClean("guy") as Guy;
            UIShopManager.instance.OnGuyInShop(guy, this);
            //Wait until the guy releases the up control
            do
            {
                // The up control is tested only after the first yield, so the press that opened
                // the shop is waited out before the exit marker is checked.
                yield return true;
            } while (guy.IsControlUp);

            //Wait really guy is get out from shop
            while (true)
            {
                // Set by OnGuyShopOut. Until then the area is not scanned, so a second guy cannot
                // open the shop.
                if (states.GetMarkerBoolAndClean("guy out"))
                {
                    states.SetState(StIdle);
                    break;
                }
                yield return true;
            }
        }
        #endregion
    }
}
