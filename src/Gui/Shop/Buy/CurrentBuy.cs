/*
 * Drives one buyable shop item through a small state machine that is rebuilt on each enable. It
 * starts in StIdle if the shop coins cover the price, and in StNotAvailable if not. StIdle waits
 * for the jump control of the guy held by the UIShopItems three parents up, or for the buy-button
 * marker. It then checks the price again and moves to StBuyShow, which deducts the price, notifies
 * UIShopManager, plays the one-shot buy animation and sets the bought state. Update advances the
 * state machine each frame. Awake's child lookups must run before any state touches the images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.State;
using Calretro.Game.Singleton;
using Calretro.Game.SaveDatas.Shop;

namespace Calretro.Game.Gui.Shop.Buy
{
    public class CurrentBuy : MonoBehaviour
    {
        /// <summary>
        /// Shown in the price text and compared with ShopManager's collected coins. Set it before
        /// Awake, because Awake copies it into the text only once.
        /// </summary>
        public int price;
        
        protected GameObject imgOff;
        protected GameObject imgOn;
        protected GameObject gotIt;
        protected GameObject buy;
        protected GameObject buyShow;
        protected Text priceTxt;
        /// <summary>
        /// Null until the first OnEnable, and Update only advances it while it tests true.
        /// </summary>
        protected States states;

        #region Properties
        public virtual CategoryType BuyType { get { return CategoryType.weapons; } }
        #endregion

        #region Methods
        /// <summary>
        /// Runs each time the item becomes active, so the starting state is chosen anew against the
        /// coin count at that moment. In Unity, Awake has already run by then, so the children are
        /// already found.
        /// </summary>
        public virtual void OnEnable()
        {
            GoIdleOrAvailable();
        }

        public void OnButtonPress()
        {
            // Only sets a marker. StIdle is the state in this file that reads it, on its next
            // step.
            states.SetMarkerBool("press-buy", true);
        }

        #region Unity Methods
        public virtual void Awake()
        {
            TakeImgs();
        }

        public void Update()
        {
            if (states)
                states.Update();
        }
        #endregion

        protected void TakeImgs()
        {
            // Each FindChild needs a child with that name. If one is missing, this method fails
            // before any state runs.
            imgOn = transform.FindChild("image_ON").gameObject;
            imgOff = transform.FindChild("image_OFF").gameObject;
            gotIt = transform.FindChild("got_it").gameObject;
            buy = transform.FindChild("buy").gameObject;
            buyShow = transform.FindChild("buy_showonce").gameObject;
            priceTxt = transform.FindChild("price").GetComponent<Text>();
            priceTxt.text = price.ToString();
        }

        protected virtual void GoIdleOrAvailable()
        {
            // Equal counts as affordable. With a price of 50, 50 coins start StIdle and 49 coins
            // start StNotAvailable.
            if (price <= ShopManager.instance.allCollectedCoints)
                states = new States(StIdle, true);
            else
                states = new States(StNotAvailable, true);
        }

        protected IEnumerator ShowBuy()
        {
            Animator bShow = buyShow.GetComponent<Animator>();
            // If the animator is already in its End state, the overlay is not shown again.
            // Otherwise it is switched on and checked every 0.4 seconds until End is reached, then
            // hidden.
            if (bShow.GetCurrentAnimatorStateInfo(0).IsName("End"))
                yield break;
            buyShow.SetActive(true);
            do{
                yield return new WaitForSeconds(0.4f);
            } while (!bShow.GetCurrentAnimatorStateInfo(0).IsName("End"));
            buyShow.SetActive(false);
        }
        #endregion

        #region Actions
        protected virtual IEnumerator<bool> StIdle()
        {
            imgOn.SetActive(true);
            imgOff.SetActive(false);
            buy.SetActive(true);
            priceTxt.gameObject.SetActive(true);
            gotIt.SetActive(false);

            // Expects a UIShopItems component three parents up. No jump or button press is acted
            // on while its CurrentGuy is null.
            UIShopItems items = transform.parent.parent.parent.GetComponent<UIShopItems>();
            while (true)
            {
                bool isPressBuy = states.GetMarkerBoolAndClean("press-buy");
                if (items.CurrentGuy != null)
                {
                    if (items.CurrentGuy.IsControlJump || isPressBuy)
                    {
                        // The price is checked again against the coins held at the press.
                        if (price <= ShopManager.instance.allCollectedCoints)
                            states.SetState(StBuyShow);
                        else
                            states.SetState(StNotAvailable);
                        break;
                    }
                }
                yield return true;
            }
        }

        protected virtual IEnumerator<bool> StBuyShow()
        {
            buy.SetActive(false);
            priceTxt.gameObject.SetActive(false);
            gotIt.SetActive(true);
            // Passes the negated price, so buying an item priced 50 hands -50 to ShopManager.
            ShopManager.instance.OnAddedCoins(-price);
            UIShopManager.instance.OnBuy();
            // Started as a separate Unity coroutine, so the overlay animation keeps running after
            // this one-step state has moved on.
            StartCoroutine(ShowBuy());
            states.SetState(StBuyed);
            yield return true;
        }

        protected virtual IEnumerator<bool> StBuyed()
        {
            while (true)
            {
                yield return true;
            }
        }
        #endregion
        #region Actions - Finals
        protected virtual IEnumerator<bool> StBuyedUntil()
        {
            while (true)
            {
                yield return true;
            }
        }

        protected virtual IEnumerator<bool> StAlreadyBought()
        {
            imgOn.SetActive(true);
            imgOff.SetActive(false);
            buy.SetActive(false);
            priceTxt.gameObject.SetActive(false);
            gotIt.SetActive(true);
            buyShow.SetActive(false);
            while (true)
            {
                yield return true;
            }
        }

        /// <summary>
        /// Greyed look: the OFF image and the price stay visible and the buy button is hidden. The
        /// loop never exits, so only a new OnEnable can choose StIdle again.
        /// </summary>
        protected virtual IEnumerator<bool> StNotAvailable()
        {
            imgOn.SetActive(false);
            imgOff.SetActive(true);
            buy.SetActive(false);
            priceTxt.gameObject.SetActive(true);
            gotIt.SetActive(false);
            while (true)
            {
                yield return true;
            }
        }
        #endregion
    }
}
