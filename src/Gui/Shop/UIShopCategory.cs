/*
 * Steps through the shop's categories, which are the children whose names start with c_. One
 * category is shown at a time, and its name is reported to UIShopManager. After the first category
 * is announced, StIdle waits for OnGuyInShop. StGuyInShop then reads the guy's up/down controls or
 * the arrow-button markers. StGoUp and StGoDown move one category and wait for the control to be
 * released before returning, so a held key moves only once. OnGuyOut sends the machine back to
 * StIdle, which clears CurrentGuy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Singleton;
using Calretro.Game.State;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Gui.Shop
{
	/// <summary>
	/// This class manages the categories of the UI Shop and the up/down arrows
	/// used to switch between them
	/// </summary>
    public class UIShopCategory : MonoBehaviour
    {
        /// <summary>
        /// Holds the scale, colour, duration and optional sound used for an arrow's click flash.
        /// </summary>
        public ArrowClick clickProperty;
		private States states;
        private Transform arrowUp;
        private Transform arrowDown;
        private Image arrowUpImg;
        private Image arrowDownImg;
        private Color arrowUpBackupColor;
        private Color arrowDownBackupColor;
		/// <summary>
		/// True while a flash is running, so clicks during a flash do not start a second one.
		/// </summary>
		private bool isArrowBig;
		private List<Category> categories = new List<Category>();
		private int _currentCategoriesIndex;

        #region Properties
        public Guy CurrentGuy { get; private set; }
		/// <summary>
		/// Assigning hides the category being left and shows the one reached. Reading changes
		/// nothing.
		/// </summary>
		private int currentCategoriesIndex
		{
			get{ return _currentCategoriesIndex; }
			set {
				categories [_currentCategoriesIndex].IsActive = false;
				_currentCategoriesIndex = value;
				categories [_currentCategoriesIndex].IsActive = true;
			}
		}
        #endregion

        #region Methods
        #region On Events
		public void OnGuyInShop(Guy guy)
		{
			states.SetMarkerBool ("guy", true);
			states.SetStorage ("guy", guy);
		}

        public void OnGuyOut()
        {
            states.SetMarkerBool("guy out", true);
        }

        public void OnButtonClickUp()
        {
            states.SetMarkerBool("click-up", true);
        }

        public void OnButtonClickDown()
        {
            states.SetMarkerBool("click-down", true);
        }
        #endregion

        #region Unity Methods
		public void Start()
        {
			// Categories follow the child order in the hierarchy. At least one c_ child is needed,
			// because StFirstItem reads index 0.
			foreach (Transform tm in transform) {
				if (tm.name.StartsWith ("c_"))
					categories.Add (new Category (tm));
			}
            arrowUp = transform.FindChild("arrow_up");
            arrowDown = transform.FindChild("arrow_down");
            arrowUpImg = arrowUp.GetComponent<Image>();
            arrowDownImg = arrowDown.GetComponent<Image>();
            // The colours are saved here so ShowArrowBig can restore them after tinting.
            arrowUpBackupColor = arrowUpImg.color;
            arrowDownBackupColor = arrowDownImg.color;
			states = new States (StFirstItem, true);
            HideShowArrow();
		}

		public void Update()
		{
            if(states)
			    states.Update ();
		}
        #endregion

		void ShowCurrentItem()
		{
			UIShopManager.instance.OnCategorySelected(categories [currentCategoriesIndex].Name);
		}

		/// <summary>
		/// Animate the arrow clicked like big
		/// </summary>
		/// <returns>The arrow big.</returns>
		/// <param name="tm">Transform</param>
		/// <param name="img">Img</param>
		/// <param name="backup">Backup color</param>
		IEnumerator ShowArrowBig(Transform tm, Image img, Color backup)
		{
			isArrowBig = true;
			if (clickProperty.sound != null)
			{
				clickProperty.sound.Play();
			}
			tm.localScale = new Vector3 (clickProperty.scale, clickProperty.scale, 1);
			img.color = clickProperty.color;
			yield return new WaitForSeconds (clickProperty.time);
			// Scale goes back to one rather than to a saved value, while colour goes back to the
			// saved colour.
			tm.localScale = Vector3.one;
			img.color = backup;
			isArrowBig = false;
		}

		/// <summary>
		/// Hide and show the arrows in case first or last item
		/// </summary>
		void HideShowArrow()
		{
			// Up is hidden at index 0 and down at the last index. With 3 categories, index 2 hides
			// down and shows up.
			if (currentCategoriesIndex < 1) {
				arrowUp.gameObject.SetActive (false);
			}
			else if(!arrowUp.gameObject.activeSelf)
				arrowUp.gameObject.SetActive (true);
			if (currentCategoriesIndex >= (categories.Count - 1)) {
				arrowDown.gameObject.SetActive (false);
			}
			else if(!arrowDown.gameObject.activeSelf)
				arrowDown.gameObject.SetActive (true);
		}
		#endregion
		#region Actions
		IEnumerator<bool> StFirstItem()
		{
			ShowCurrentItem ();
            states.SetState(StIdle);
			yield return true;
		}

		IEnumerator<bool> StIdle()
        {
            CurrentGuy = null;
            HideShowArrow();
			while (true) {
				// OnGuyInShop sets both the marker and the stored guy, so the storage is read only
				// after the marker is seen.
				if (states.GetMarkerBoolAndClean ("guy")) {
					CurrentGuy = states.GetStorageAndClean ("guy") as Guy;
					states.SetState (StGuyInShop);
					break;
				}
				yield return true;
			}
			// Waits until the up press that entered the shop is released, so it does not move up.
			while (CurrentGuy.IsControlUp) yield return true;
		}

		IEnumerator<bool> StGuyInShop()
		{
            HideShowArrow();
			while(true)
            {
				bool isUp = states.GetMarkerBoolAndClean ("click-up");
				bool isDown = states.GetMarkerBoolAndClean ("click-down");
                // Leaving is checked first, so it takes priority over any move given in the same
                // frame.
                if (states.GetMarkerBoolAndClean("guy out"))
                {
                    states.SetState(StIdle);
                    break;
                }
                // Up takes priority when both directions are given in the same frame.
                if (CurrentGuy.IsControlUp || isUp)
                {
					states.SetState (StGoUp);
					break;
				} else if (CurrentGuy.IsControlDown || isDown)
                {
					states.SetState (StGoDown);
					break;
				}
				yield return true;
			}
		}

		IEnumerator<bool> StGoUp()
        {
			// At the first category nothing moves and no flash plays, but the release of the
			// control is still awaited.
			if (currentCategoriesIndex > 0) {
				currentCategoriesIndex--;
				ShowCurrentItem ();
				if(!isArrowBig)
					StartCoroutine (ShowArrowBig (arrowUp, arrowUpImg, arrowUpBackupColor));
			}
			do {
				yield return true;
			} while(CurrentGuy.IsControlUp);
			states.SetState (StGuyInShop);
		}

		IEnumerator<bool> StGoDown()
        {
			if (currentCategoriesIndex < (categories.Count - 1)) {
				currentCategoriesIndex++;
				ShowCurrentItem ();
				if(!isArrowBig)
					StartCoroutine (ShowArrowBig (arrowDown, arrowDownImg, arrowDownBackupColor));
			}
			do {
				yield return true;
			} while(CurrentGuy.IsControlDown);
			states.SetState (StGuyInShop);
		}
		#endregion

		class Category
		{
			public GameObject gObject;

			public string Name { get; private set; }
			public bool IsActive
			{
				get{ return gObject.activeSelf; }
				set{ gObject.SetActive (value); }
			}

			public Category(Transform tm)
			{
				gObject = tm.gameObject;
				// Name is the third part when split on underscores, so c_01_weapons gives weapons.
				// A name with fewer than two underscores throws here.
				Name = tm.name.Split ('_') [2];
			}
		}
    }
}
