/*
 * Extends the shared level pause screen with button handlers and its own idle, pause and restart
 * states. Buttons only set markers. StIdle turns a pause request from the button, the controller
 * start button or Escape into StShow. StPause turns continue, exit or restart markers into the
 * matching states while keeping keyboard or controller focus on one button. Restart either plays
 * the panel's exit animation and reloads the current level, or goes through OnFastButtonRestart,
 * which waits on a separate death-fade animator and reloads outside the state machine.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Calretro.Game.Inputs;
using Calretro.Game.State;
using Calretro.Game.Fx;
using Calretro.Game.Gui.SingleScene.Pause;
using Calretro.Game.Music;
using Calretro.Game.Adverts;
using Calretro.Game.Inputs.VControl;
using Calretro.Game.Singleton;

namespace Calretro.Game.Gui.MobileGUI.Level.Pause
{

    public class PauseUI : UIPauseLevel
    {
        public void OnButtonMenu()
        {
            state.SetMarkerBool("exit", true);
        }

        public void OnButtonContinue()
        {
            state.SetMarkerBool("continue", true);
        }

        public void OnButtonRestart()
        {
            state.SetMarkerBool("restart", true);
        }

        public void OnButtonPause()
        {
            state.SetMarkerBool("is pause", true);
        }

        public void OnFastButtonRestart(Animator fadeDie)
        {
            StartCoroutine(FastRestart(fadeDie));
        }

        protected override IEnumerator<bool> StIdle()
        {
             if (VControl.instance != null)
                VControl.instance.OnHideOff();

            ControllerHandling ch = InputControl.instance.controlHandling;
            while (true)
            {
                if (state.GetMarkerBoolAndClean("is pause") || ((ch != null && ch.JoyStartPress) || Input.GetKeyDown(KeyCode.Escape)))
                {
                    // A request that comes while pause is locked, no player is alive or the start
                    // fade has not ended opens nothing and must be made again.
                    if (!lockPause && isPlayersLive && isFideStartEnd)
                    {
                        state.SetState(StShow);
                        break;
                    }
                }
                yield return true;
            }
        }

        protected override IEnumerator<bool> StPause()
        {
            GameObject button = transform.FindChild("stripe").FindChild("C").gameObject;
            EventSystem evt = EventSystem.current;
            bool isFirst = false;
            // Clears the selection each frame until the EventSystem reports none, so the forced
            // selection below starts from an empty state.
            do { evt.SetSelectedGameObject(null); yield return true; } while (evt.currentSelectedGameObject != null);
            while (true)
            {
                // Continue is checked before exit and exit before restart, so only the first of
                // these markers found set is acted on in a step.
                if (state.GetMarkerBoolAndClean("continue"))
                {
                    state.SetState(StPressContinue);
                    break;
                }
                else
                    if (state.GetMarkerBoolAndClean("exit"))
                    {
                        state.SetState(StPressExit);
                        break;
                    }
                    else
                        if (state.GetMarkerBoolAndClean("restart"))
                        {
                            state.SetState(StPressRestart);
                            break;
                        }
                        else
                        {
                            //wymuszenie zaznaczenia na stałe buttona
                            if (!isFirst && evt.currentSelectedGameObject != button)
                            {
                                // Once the button has been selected, isFirst stops further
                                // forcing, so the player can then move focus to other buttons.
                                evt.SetSelectedGameObject(button);
                            }
                            else
                                if (evt.currentSelectedGameObject == button)
                                    isFirst = true;
                        }
                yield return true;
            }
        }

        protected IEnumerator<bool> StPressRestart() {

            anim.SetBool("isExit", true);

            do { yield return true; } while (!isExit);

            if (VControl.instance != null)
                VControl.instance.OnHideOff();
            // Restores normal time before reloading, so the reloaded level does not start with a
            // changed time scale.
            Time.timeScale = 1;
			PauseSoundOff();

            FxLoaderView.LoadScene(FxLoaderView.currentLevelName);

            //spinning
            while (true) {
                yield return true;
            }
        }

        protected System.Collections.IEnumerator FastRestart(Animator fadeDie) {
            // Polls the given animator every 0.05 s, not this panel's anim, and runs as a Unity
            // coroutine beside the state machine.
            fadeDie.SetBool("Guy_Die", true);
            do {
                yield return new WaitForSeconds(0.05f);
                AnimatorStateInfo info = fadeDie.GetCurrentAnimatorStateInfo(0);
                if (info.IsName("Fade_wait"))
                    break;
            } while (true);

            if (VControl.instance != null)
                VControl.instance.OnHideOff();

            FxLoaderView.LoadScene(FxLoaderView.currentLevelName);

            //spinning
            while (true) {
                // Yields forever so nothing after the load request runs in this coroutine.
                yield return true;
            }
        }
    }
}
