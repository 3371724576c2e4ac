/*
 * Drives the level-completed panel as a small state machine that is recreated on each enable and
 * advanced every Update. The idle state reads the menu and next-level scene names from the exit
 * teleport and waits for the animator to reach its wait state. The next state waits for a menu or
 * continue choice from the on-screen buttons or a controller. The last two states close the fade,
 * wait for the exit animation and load the chosen scene. Button handlers only set markers that the
 * running state reads, so they take effect on its next step.
 */
using UnityEngine;
using System.Collections.Generic;
using Calretro.Game.State;

namespace Calretro.Game.Gui.MobileGUI.Level.Completed
{
    using SaveDatas.Map;
    using State;
    using Inputs;
    using Adverts;
    using Units.Teleports;
    using Singleton;
    using Calretro.Game.Fx;
    using Inputs.VControl;

    public class CompletedUI : SingleTemp<CompletedUI>
    {
        private Animator anim;

        /// <summary>
        /// zatrzymanie gdy pojawi się wyjście
        /// </summary>
        public bool isExit
        {
            get
            {
                return anim.GetCurrentAnimatorStateInfo(0).IsName("Fade_complete_out");
            }
        }

        /// <summary>
        /// stan w oczekiwaniu
        /// </summary>
        public bool isWaitFor
        {
            get
            {
                return anim.GetCurrentAnimatorStateInfo(0).IsName("Fade_complete_wait");
            }
        }



        [Tooltip("nazwa obiektu z exit - przenoszącego do następnej planszy")]
        public string exitName = "Exit";      


        /// <summary>
        /// Rebuilt in OnEnable starting at StIdle, so re-enabling the panel restarts the whole
        /// sequence.
        /// </summary>
        States states;

        string sceneNameMenu;
        string sceneNameNextLevel;
        
        /// <summary>
        /// kliknięto w przycisk menu
        /// </summary>
        public void OnButtonMenu()
        {
            states.SetMarkerBool("menu", true);
        }

        /// <summary>
        /// kliknięto w przycisk continue
        /// </summary>
        public void OnButtonContinue()
        {
            states.SetMarkerBool("next", true);
        }

        public void OnFadeStart()
        {
            anim.SetBool("Guy_Completed", true);
        }

        public void OnFadeDone()
        {
            anim.SetBool("Guy_Completed", false);
        }

        public void OnEnable()
        {
            states = new States(StIdle, true);
        }

        public void Start()
        {
            anim = GetComponent<Animator>();
        }

        public void Update()
        {
            // anim is set in Start, which Unity runs before the first Update, so the states only
            // query the animator after it exists.
            if (states) states.Update();
        }

        IEnumerator<bool> StIdle()
        {


            if (VControl.instance != null)
                VControl.instance.OnHideOff();

            GameObject exit = GameObject.Find(exitName);
            // If no object has this name, both scene names stay null.
            if (exit != null)
            {
                TeleBetweenLevels tbl = exit.GetComponent<TeleBetweenLevels>();
                sceneNameMenu = tbl.menuSceneName;
                sceneNameNextLevel = tbl.nextSceneName;
            }
            while (true)
            {
                if (isWaitFor)
                {
                    states.SetState(StStarComplite);
                    break;
                }
                yield return true;
            }
            // Runs once, after the loop breaks on the wait state, in the same step that switches
            // to StStarComplite.
            if (AdvertAdmob.instance != null)
                AdvertAdmob.instance.ShowInterstitial();
        }

        protected IEnumerator<bool> StStarComplite()
        {
            if (VControl.instance != null)
                VControl.instance.OnHideOn();

            ControllerHandling ch = null;
            if (InputControl.instance != null) ch = InputControl.instance.controlHandling;
            while (true)
            {
                // Menu is tested before next, so if both are requested in the same frame the menu
                // wins; controller B maps to menu and A to next.
                if(states.GetMarkerBoolAndClean("menu") || (ch != null && ch.IsButton("B"))) {
                    states.SetState(StGotoMenu);
                    break;
                }
                if(states.GetMarkerBoolAndClean("next") || (ch != null && ch.IsButton("A"))) {
                    states.SetState(StGotoNextLevel);
                    break;
                }
                yield return true;
            }
        }

        protected IEnumerator<bool> StGotoMenu()
        {
            OnFadeDone();
            //oczekiwanie na cienkie światełko
            do
            {
                // The do-while yields at least one frame before checking isExit, giving the
                // animator a frame to react to OnFadeDone.
                yield return true;
            }
            while (!isExit);
            if (VControl.instance != null)
                VControl.instance.OnHideOff();
            FxLoaderView.LoadScene(sceneNameMenu);
            // Keeps the state alive without doing anything while the loader takes over, so no
            // later step runs.
            while (true)
            {
                yield return true;
            }
        }

        protected IEnumerator<bool> StGotoNextLevel()
        {
            // Called once, before the fade, and only on the continue path; going to the menu never
            // calls it.
            MapManager.instance.FinishLevel();
            OnFadeDone();
            //oczekiwanie na cienkie światełko
            do
            {
                yield return true;
            }
            while (!isExit);
            if (VControl.instance != null)
                VControl.instance.OnHideOff();
            FxLoaderView.LoadScene(sceneNameNextLevel);
            while (true)
            {
                yield return true;
            }
        }
    }
}
