/*
 * Runs the co-op join screen. A state machine sleeps while the menu is closed and then waits in
 * idle for an action press from a control that no slot holds yet. That control goes to the current
 * slot, and current moves along the slots' nextSelect chain. When a player backs out,
 * PlayerBackPressed shifts the later players forward into the gap. If nobody is ready, a back
 * press leaves the screen. After OnLevelSelected, every slot is told and a ContainerMulitPlayer is
 * built from the slots and the level name. The characters are shared through a pool of indexes
 * that slots draw from and return to.
 */
using MyExtends;
using Calretro.Game.ContainerMulti;
using Calretro.Game.Inputs;
using Calretro.Game.Singleton;
using Calretro.Game.State;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Calretro.Game.Gui.CoOp
{
    public class CoOpPlayers : MonoBehaviour
    {
        Menu menu;
        States state;
        /// <summary>
        /// The slot the next joining player will fill; it becomes null once the whole chain is
        /// taken.
        /// </summary>
        CoOpPlayerSelected current;
        MultiPlayerControl currentControl;
        /// <summary>
        /// Character indexes still free; each must be a valid image position in every slot.
        /// </summary>
        List<int> _selectRandom = new List<int>() { 0, 1, 2, 3 };

        public List<CoOpPlayerSelected> players { get; private set; }
        /// <summary>
        /// Each read draws one index and removes it, so two slots never show the same character.
        /// </summary>
        public int selectRandom
        {
            get
            {
                var index = Utils.RandomRange(0, _selectRandom.Count - 1);
                var value = _selectRandom[index];
                _selectRandom.RemoveAt(index);
                return value;
            }
        }
        public int selectedRelease { set { _selectRandom.Add(value); } }
        /// <summary>
        /// Looks at isReady, not only at whether a slot holds a control, so a player who has just
        /// joined does not yet block leaving the screen.
        /// </summary>
        public bool isSomeoneSelected
        {
            get
            {
                bool selected = false;
                foreach(var it in players)
                {
                    if(it.isReady) {selected = true; break;}
                }
                return selected;
            }
        }
        public void OnLevelSelected(string levelName)
        {
            state.SetMarkerBool("level selected", true);
            state.SetStorage("level name", levelName);
        }
        public void Awake()
        {
            // Sorted by object name so that players[0] is the first slot; PlayerBackPressed relies
            // on this.
            players = transform.ToList<CoOpPlayerSelected>().OrderBy(u => u.name).ToList();
            menu = transform.parent.parent.GetComponent<Menu>();
            state = new States(StSleep, true);
        }
        public void Update()
        {
            if (state) state.Update();
        }
        private void MakeMultiContiner()
        {
            var obj = new GameObject("container");
            // The stored level name is read and removed in one step.
            var name = (string)state.GetStorageAndClean("level name");
            ContainerMulitPlayer comp = obj.AddComponent<ContainerMulitPlayer>();
            comp.Add(players, name);
            comp.SetMultiLevel(name);
        }
        /// <summary>
        /// Walks the chain and fills each empty slot with the nearest filled slot after it.
        /// Example: with A empty, B and C filled and D empty, A takes B, then B takes C, and C
        /// finds nothing. The first empty slot in list order then becomes current, which here is C.
        /// If even the first slot is empty, the screen goes back to sleep and every slot is
        /// cleared.
        /// </summary>
        private void PlayerBackPressed()
        {
            var emptyFirst = players[0];
            CoOpPlayerSelected next = null;
            do
            {
                if(emptyFirst.isEmpty)
                {
                    next = emptyFirst.nextSelect;
                    do
                    {
                        if(next != null)
                        {
                            if(!next.isEmpty)
                            {
                                emptyFirst.MoveDatas(next);
                                break;
                            }
                            next = next.nextSelect;
                        }
                    }while(next != null);
                }
                emptyFirst = emptyFirst.nextSelect;
            }while(emptyFirst != null);
            foreach(var it in players)
            {
                if(it.isEmpty)
                {
                    current = it;
                    break;
                }
            }
            if(players[0].isEmpty)
            {
                state = new States(StSleep, true);
                foreach(var iit in players)
                {
                    iit.CleanDatas();
                }
            }
        }
        IEnumerator<bool> StSleep()
        {
            // Each session starts filling from the first slot.
            current = players[0];
            do { yield return true; } while (!menu.IsOpen);
            state.SetState(StWaitForControls);
        }
        IEnumerator<bool> StIdle()
        {
            // Back stays locked while this screen is active; only the back-press exit below
            // unlocks it.
            Calretro.Game.Singleton.SingleTemp<MenuManager>.instance.lockBack = true;
            currentControl = null;
            while (true)
            {
                if (!menu.IsOpen) { state.SetState(StSleep); break; }
                if (state.GetMarkerBoolAndClean("level selected")) { state.SetState(StLevelSelected); break; }

                if (current != null)
                {
                    // The control is kept in currentControl so StWaitForControls can wait for its
                    // jump release. The Compare check stops one device from joining twice.
                    if ((currentControl = InputControl.instance.actionPressed) != null && !players.Exists(p => MultiPlayerControl.Compare(p.control, currentControl)))
                    {
                        current.OnSelected(currentControl, PlayerBackPressed);
                        current = current.nextSelect;
                        state.SetState(StWaitForControls);
                        break;
                    }
                }
                if(!isSomeoneSelected && InputControl.instance != null)
                {
                    // Either a joypad back press or the keyboard back key counts.
                    if ((InputControl.instance.joypad != null && InputControl.instance.joypad.IsBack)
                        || (InputControl.instance.keyboardAll != null && InputControl.isKeyBack(InputControl.instance.keyboardAll)))
                    {
                        state = new States(StSleep, true);
                        MenuManager.instance.lockBack = false;
                        MenuManager.instance.Back();
                        break;
                    }
                }
                yield return true;
            }
        }
        IEnumerator<bool> StWaitForControls()
        {
            do {
                // If the menu closes during the wait, the machine goes to sleep instead of idle.
                if (!menu.IsOpen){ state.SetState(StSleep); yield return false; }
                yield return true; 
            } while (currentControl != null && currentControl.IsJump);
            state.SetState(StIdle);
        }
        IEnumerator<bool> StLevelSelected()
        {
            foreach(var it in players)
            {
                it.OnLevelSelected();
            }
            // The container is built once, on entering this state, and the state then only holds.
            MakeMultiContiner();
            while (true) yield return true;
        }
    }
}
