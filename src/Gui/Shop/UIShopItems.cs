/*
 * Holds one set of item pages per category, each set being a child of the units object, and pages
 * through the items of the selected set. OnCategorySelected passes a name to StSelectedCategory,
 * which switches to the set with that GameObject name. Otherwise StIdle, while a guy is present
 * and UIShopManager reports the shop open, turns full left/right stick input or arrow clicks into
 * StGoLeft or StGoRight. Those states step one item, flash the arrow and hold until the stick is
 * released. CurrentBuy components on the items read CurrentGuy before accepting a purchase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Singleton;
using Calretro.Game.Units.Player;
using Calretro.Game.State;

namespace Calretro.Game.Gui.Shop
{
	/// <summary>
	/// This class show current item UI shop weapons in the list.
	/// As UI shop category arrows it manage the left-right arrow and the controls when the 
	/// player chooses any item.
	/// When the player leaves the shop, after 2 seconds the first item of the
	/// current category is shown again.
	/// </summary>
    public class UIShopItems : MonoBehaviour
    {
        public ArrowClick clickProperty;
		private States states;
        private Transform arrowLeft;
        private Transform arrowRight;
        private Image arrowLeftImg;
        private Image arrowRightImg;
        private Color arrowLeftBackupColor;
        private Color arrowRightBackupColor;
        private bool isArrowBig;

        #region Properties & Get-Sets
		private Units _currentUnits;
		private Guy _guy;
		/// <summary>
		/// One category's item pages: the category object plus its children. Only the child at
		/// currentIndexUnit is kept visible.
		/// </summary>
		class Units
		{
			private GameObject centralUnit;
			private List<GameObject> allUnits = new List<GameObject>();
			private int currentIndexUnit;

			public string Name { get; private set; }
			/// <summary>
			/// Both showing and hiding reset the set to its first item, so a set that is opened
			/// later starts at its first page.
			/// </summary>
			public bool activeUnit
			{
				get { return centralUnit.activeSelf; }
				set
				{ 
					centralUnit.SetActive (value);
					SetFirstElement ();
				}
			}

			public bool isLeft
			{
				// isLeft and isRight mean the first and last page. With 4 items, index 3 makes
				// isRight true. With one item, both are true.
				get { return currentIndexUnit < 1; }
			}

			public bool isRight
			{
				get { return currentIndexUnit >= (allUnits.Count - 1); }
			}

			public Units(Transform tm)
			{
				Name = tm.name;
				centralUnit = tm.gameObject;
				// All children start hidden. SetFirstElement shows the first one when the set is
				// activated.
				foreach (Transform t in tm) {
					allUnits.Add (t.gameObject);
					t.gameObject.SetActive (false);
				}
			}

			public void SetFirstElement()
			{
				foreach (GameObject go in allUnits)
					go.SetActive (false);
				// Needs at least one child. An empty set throws here.
				allUnits [0].SetActive (true);
				currentIndexUnit = 0;
			}

			/// <summary>
			/// Returns false at the edge without changing anything. The caller uses that result to
			/// skip the arrow flash.
			/// </summary>
			public bool GoLeft()
			{
				if (currentIndexUnit > 0)
				{
					allUnits [currentIndexUnit].SetActive (false);
					currentIndexUnit--;
					allUnits [currentIndexUnit].SetActive (true);
					return true;
				}
				return false;
			}

			public bool GoRight()
			{
				if (currentIndexUnit < (allUnits.Count - 1))
				{
					allUnits [currentIndexUnit].SetActive (false);
					currentIndexUnit++;
					allUnits [currentIndexUnit].SetActive (true);
					return true;
				}
				return false;
			}

            public void ResetItems()
            {
                allUnits[currentIndexUnit].SetActive(false);
                SetFirstElement();
            }
		}

		private List<Units> units = new List<Units>();

		/// <summary>
		/// Setting a new set hides and resets the old one before showing the new one. Assigning
		/// null leaves no set shown.
		/// </summary>
		private Units currentUnit
		{
			get{ return _currentUnits; }
			set{ 
				if (_currentUnits != null)
				{
					_currentUnits.activeUnit = false;
				}
				_currentUnits = value;
				if(_currentUnits != null)
					_currentUnits.activeUnit = true;
			}
		}
		public Guy CurrentGuy
        {
			get{ return _guy; }
			set
			{ 
				// Clearing the guy schedules the delayed reset in ShowFirstUnit. Setting a guy
				// starts nothing.
				_guy = value;
				if (_guy == null)
				{
					StartCoroutine (ShowFirstUnit ());
				}
			}
        }
        #endregion
        #region Methods
        #region On Events
		public void OnCategorySelected(string name)
		{
			states.SetMarkerBool ("selected", true);
			states.SetStorage ("selected", name);
		}

        public void OnButtonClickLeft()
        {
            states.SetMarkerBool("click-left", true);
        }

        public void OnButtonClickRight()
        {
            states.SetMarkerBool("click-right", true);
        }
        #endregion

        #region Unity Methods
        public void Start()
        {
			// Each child of units becomes a set, in hierarchy order, named after that child.
			// FindChild needs a units child to exist.
			foreach (Transform tm in transform.FindChild("units"))
				units.Add(new Units(tm));

            arrowLeft = transform.FindChild("arrow_left");
            arrowRight = transform.FindChild("arrow_right");
            arrowLeftImg = arrowLeft.GetComponent<Image>();
            arrowRightImg = arrowRight.GetComponent<Image>();
            arrowLeftBackupColor = arrowLeftImg.color;
            arrowRightBackupColor = arrowRightImg.color;
			states = new States (StIdle, true);
		}

        public void Update()
        {
            if (states)
                states.Update();
        }
        #endregion

        IEnumerator ShowArrowBig(Transform tm, Image img, Color backup)
        {
            isArrowBig = true;
            if (clickProperty.sound != null)
            {
                clickProperty.sound.Play();
            }
            tm.localScale = new Vector3(clickProperty.scale, clickProperty.scale, 1);
            img.color = clickProperty.color;
            yield return new WaitForSeconds(clickProperty.time);
            tm.localScale = Vector3.one;
            img.color = backup;
            isArrowBig = false;
        }

        void HideShowArrow()
        {
            // With no set selected, both arrows are hidden.
            if (currentUnit == null || currentUnit.isLeft)
            {
                arrowLeft.gameObject.SetActive(false);
            }
            else if (!arrowLeft.gameObject.activeSelf)
                arrowLeft.gameObject.SetActive(true);
            if (currentUnit == null || currentUnit.isRight)
            {
                arrowRight.gameObject.SetActive(false);
            }
            else if (!arrowRight.gameObject.activeSelf)
                arrowRight.gameObject.SetActive(true);
        }

		IEnumerator ShowFirstUnit()
        {
            yield return new WaitForSeconds(2);
            // Resets whichever set is current after the wait, which may differ from the one shown
            // when the guy left.
            if (currentUnit != null)
                currentUnit.ResetItems();
            HideShowArrow();
		}
        #endregion
        #region Actions
        IEnumerator<bool> StIdle()
        {
            HideShowArrow();
			while (true)
            {
                // A category change is handled before any input, even when no guy is present.
                if (states.GetMarkerBoolAndClean("selected"))
                {
                    states.SetState(StSelectedCategory);
                    break;
                }
                if (CurrentGuy != null && UIShopManager.instance.IsOpen)
                {
                    Vector3 horizontal = CurrentGuy.ControlHorizontal;
                    bool isLeft = states.GetMarkerBoolAndClean("click-left");
                    bool isRight = states.GetMarkerBoolAndClean("click-right");
                    // Only full stick deflection counts: -1 or less goes left and 1 or more goes
                    // right, while values in between are ignored. Left takes priority if both are
                    // given.
                    if(horizontal.x <= -1 || isLeft)
                    {
                        states.SetState(StGoLeft);
                        break;
                    } else if(horizontal.x >= 1 || isRight)
                    {
                        states.SetState(StGoRight);
                        break;
                    }
                }
				yield return true;
			}
		}

		IEnumerator<bool> StGoLeft()
        {
			if (currentUnit != null && currentUnit.GoLeft()) {
				if(!isArrowBig)
					StartCoroutine (ShowArrowBig (arrowLeft, arrowLeftImg, arrowLeftBackupColor));
			}
			// The next state is set at once, but this coroutine keeps yielding until the stick
			// leaves the left side or the guy is cleared, so one push moves one page.
			states.SetState (StIdle);
            Vector3 horizontal;
            do
            {
                yield return true;
                if (CurrentGuy == null)
                    break;
                horizontal = CurrentGuy.ControlHorizontal;
            } while (horizontal.x < 0);
        }

		IEnumerator<bool> StGoRight()
        {
			// Mirrors StGoLeft. Here the hold ends once the stick is no longer right of centre.
			if (currentUnit != null && currentUnit.GoRight()) {
				if(!isArrowBig)
					StartCoroutine (ShowArrowBig (arrowRight, arrowRightImg, arrowRightBackupColor));
			}
			states.SetState (StIdle);
            Vector3 horizontal;
            do
            {
                yield return true;
                if (CurrentGuy == null)
                    break;
                horizontal = CurrentGuy.ControlHorizontal;
            } while (horizontal.x > 0);
        }

		IEnumerator<bool> StSelectedCategory()
		{
			string categoryName = states.GetStorageAndClean ("selected") as string;
			Units findUnit = null;
			foreach (Units u in units)
			{
				// Uses an exact, case-sensitive comparison with each set's GameObject name. If
				// nothing matches, the current set stays as it is.
				if (u.Name == categoryName)
				{
					findUnit = u;
					break;
				}
			}
			if (findUnit != null)
			{
				currentUnit = findUnit;
			}
			states.SetState (StIdle);
			yield return true;
		}

        #endregion
    }
}
