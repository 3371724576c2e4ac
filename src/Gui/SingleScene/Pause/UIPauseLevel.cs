/*
 * A pause screen driven by a States machine whose states are iterators, one step per frame.
 * Subclasses supply the idle and paused states. The shared steps stop time and sound when the
 * screen is shown, restore them on continue, and on exit wait for the exit animation before
 * loading the menu scene. Start must run before Update can tick the machine.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calretro.Game.Fx;
using Calretro.Game.Inputs.VControl;
using Calretro.Game.State;
using Calretro.Game.Units.Player;

namespace Calretro.Game.Gui.SingleScene.Pause
{
    /// <summary>
    /// The pause screen's base: builds and ticks its States. StShow pauses time and sound and shows
    /// the stripe; continue and exit come back from the pause.
    /// </summary>
    public abstract class UIPauseLevel : MonoBehaviour
    {
        public string menuSceneName = "menu";

        protected States state;
        protected Animator anim;

        public bool lockPause { get; set; }

        /// <summary>
        /// The screen's exit animation has ended.
        /// </summary>
        public bool isExit
        {
            get { return anim.GetCurrentAnimatorStateInfo(0).IsName("Fade_exit"); }
        }

        public bool isPlayersLive
        {
            get { return FindObjectsOfType<Guy>().Any(g => !g.isDie); }
        }

        /// <summary>
        /// The level's opening fade is over: the animator has left "Fade_start".
        /// </summary>
        public bool isFideStartEnd
        {
            get { return !anim.GetCurrentAnimatorStateInfo(0).IsName("Fade_start"); }
        }

        public void Start()
        {
            anim = GetComponent<Animator>();
            // anim is set before the machine exists because the state getters read it; the first
            // state, StIdle, begins on the first Update.
            state = new States(StIdle, true);
        }

        public void Update()
        {
            // The implicit bool conversion is false while state is still null, so nothing ticks
            // before Start.
            if (state) state.Update();
        }

        protected abstract IEnumerator<bool> StIdle();

        protected abstract IEnumerator<bool> StPause();

        protected IEnumerator<bool> StShow()
        {
            Time.timeScale = 0;
            AudioListener.pause = true;
            if (VControl.instance != null)
                VControl.instance.OnHideOn();
            transform.FindChild("stripe").gameObject.SetActive(true);
            // This state ends after one step, so StPause begins on the next Update.
            state.SetState(StPause);
            yield break;
        }

        protected IEnumerator<bool> StPressContinue()
        {
            transform.FindChild("stripe").gameObject.SetActive(false);
            Time.timeScale = 1;
            PauseSoundOff();
            state.SetState(StIdle);
            yield break;
        }

        protected IEnumerator<bool> StPressExit()
        {
            anim.SetBool("isExit", true);
            // Yielding true keeps this state running, at least one frame, until the animator
            // reaches "Fade_exit".
            do { yield return true; } while (!isExit);
            Time.timeScale = 1;
            PauseSoundOff();
            FxLoaderView.LoadScene(menuSceneName);
            // Yielding true forever holds this state while the scene loads, since a true yield
            // keeps the current state even if SetState is called.
            while (true)
            {
                yield return true;
            }
        }

        protected void PauseSoundOff()
        {
            AudioListener.pause = false;
        }
    }
}
