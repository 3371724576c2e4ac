/*
 * Runs one co-op join slot as a small state machine that shows which character its player got and
 * tracks when that player is ready. CoOpPlayers calls OnSelected to hand the slot a control, and
 * the idle state then takes a character index from the parent's random pool and shows the matching
 * child image. In the selected state, pressing throw gives the index back to the pool, empties the
 * slot and calls the stored back callback. A level choice moves the slot to a final holding state.
 * MoveDatas and CleanDatas let the parent shift a player between slots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MyExtends;
using Calretro.Game.Inputs;
using Calretro.Game.State;

namespace Calretro.Game.Gui.CoOp
{
    public class CoOpPlayerSelected : MonoBehaviour
    {
        public int playerNumber;
        /// <summary>
        /// Slots are chained through this field for filling and for closing gaps; null ends the
        /// chain.
        /// </summary>
        public CoOpPlayerSelected nextSelect;
        States state;
        /// <summary>
        /// Children whose name contains a digit, in transform order. The active one's position is
        /// the chosen character, so these positions must cover every index in the parent's pool.
        /// </summary>
        List<GameObject> imgs;
        /// <summary>
        /// Stays -1 until SelectGuy or MoveDatas sets it.
        /// </summary>
        private int indexSelected = -1;
        System.Action playerBackPressed;
        CoOpPlayers parent;

        public MultiPlayerControl control { get; private set; }
        public bool isEmpty { get { return control == null; } }
        public Calretro.Game.ContainerMulti.Container container
        {
            get
            {
                return new Calretro.Game.ContainerMulti.Container(control, instanceID, playerNumber);
            }
        }
        /// <summary>
        /// Position of the first active image. It throws when none is shown, so container may only
        /// be read while a character is displayed.
        /// </summary>
        public int instanceID
        {
            get
            {
                for(int i = 0; i < imgs.Count; i++)
                {
                    if (imgs[i].activeSelf)
                        return i;
                }
                throw new System.NotFiniteNumberException(string.Format("{0} - No item is selected", GetType().Name));
            }
        }
        public bool isReady { get; private set; }
        public void OnSelected(MultiPlayerControl control, System.Action playerBackPressed)
        {
            state.SetMarkerBool("is selected", true);
            this.control = control;
            this.playerBackPressed = playerBackPressed;
        }
        public void OnLevelSelected()
        {
            state.SetMarkerBool("level selected", true);
        }
        public void Awake()
        {
            imgs = transform.ToList().Where(t => System.Text.RegularExpressions.Regex.IsMatch(t.name, "[0-9]+")).ToList();
            this.state = new States(StIdle, true);
        }
        public void Start()
        {
            this.parent = transform.parent.GetComponent<CoOpPlayers>();
            this.isReady = false;
        }
        public void Update()
        {
            if (state) state.Update();
        }
        /// <summary>
        /// Takes over another slot's control, callback, character and images, then restarts in the
        /// selected state. isReady is not copied, so the ready delay starts again. The source slot
        /// is emptied at the end.
        /// </summary>
        public void MoveDatas(CoOpPlayerSelected copyFrom)
        {
            this.playerBackPressed = copyFrom.playerBackPressed;
            this.control = copyFrom.control;
            this.indexSelected = copyFrom.indexSelected;
            this.CopyImg(copyFrom);
            this.state = new States(StSelected, true);
            copyFrom.CleanDatas();
        }
        public void CleanDatas()
        {
            this.state = new States(StIdle, true);
            this.control = null;
            this.playerBackPressed = null;
            CleaImg();
        }
        private void CopyImg(CoOpPlayerSelected copyFrom)
        {
            // Loops over the source's image count, so this slot needs at least as many images.
            for(int i = 0; i < copyFrom.imgs.Count; i++)
            {
                this.imgs[i].SetActive(copyFrom.imgs[i].activeSelf);
            }
        }
        private void CleaImg()
        {
            foreach(var it in imgs)
            {
                it.SetActive(false);
            }
        }
        private void SelectGuy()
        {
            // The drawn index stays out of the pool until StSelected gives it back through
            // selectedRelease.
            this.indexSelected = parent.selectRandom;
            this.imgs[indexSelected].SetActive(true);
        }
        System.Collections.IEnumerator MakeReady()
        {
            // Ready comes at least 0.25 s after joining and only after jump is released, so the
            // press that joined does not also count as ready. A slot left meanwhile stays not ready.
            do { yield return new WaitForSeconds(0.25f); } while (this.control != null && this.control.IsJump);
            if (this.control != null) this.isReady = true;
        }
        IEnumerator<bool> StIdle()
        {
            this.isReady = false;
            while (true)
            {
                if (state.GetMarkerBoolAndClean("is selected")) { SelectGuy(); state.SetState(StSelected); break; }
                yield return true;
            }
            // Holds until the jump press that joined the slot is released.
            do { yield return true; } while (this.control.IsJump);
        }
        IEnumerator<bool> StSelected()
        {
            this.StartCoroutine(MakeReady());
            bool isBackPress = false;
            while (true)
            {
                if (control.IsThrow) {
                    isBackPress = true;
                    // Returns the character to the pool, so the next player who joins can draw it.
                    parent.selectedRelease = indexSelected;
                    state.SetState(StIdle);
                    break;
                }
                if (state.GetMarkerBoolAndClean("level selected")) { state.SetState(StLevelSelected); yield return false; }
                yield return true;
            }
            // The control is cleared before the callback runs, so the parent sees this slot as
            // empty while it closes gaps. The local copy is still used to watch the throw button.
            var currControl = control;
            isReady = false;
            control = null;
            state.CleanMarker();
            state.CleanStorage();
            if (isBackPress && playerBackPressed != null) playerBackPressed();
            // Waits for throw to be released before hiding the images.
            do { yield return true; } while (currControl.IsThrow);
            CleanDatas();
        }
        IEnumerator<bool> StLevelSelected()
        {
            // Holding state with no exit of its own; it ends only when the state machine is
            // replaced.
            while (true)
            {
                yield return true;
            }
        }
    }
}
