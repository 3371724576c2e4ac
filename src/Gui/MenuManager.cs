/*
 * Keeps a stack of open menus so nested menus can be opened and closed in order, and starts a
 * scene change behind a fade animation. ShowMenu hides the current top and pushes the new menu.
 * Back pops the top and shows the one below it, and SelectedButton passes a selection to whichever
 * menu is on top. LoadScene runs a coroutine that plays the fade and ends level music, and only
 * then hands the scene name to the loader.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Calretro.Game.Gui
{
    public class MenuManager : Calretro.Game.Singleton.SingleTemp<MenuManager>
    {
        public Menu currentMenu;
        public GameObject firstSelected;

        private GameObject fadeOut;

        /// <summary>
        /// The last node is the menu on screen; Start pushes currentMenu as the root entry.
        /// </summary>
        private LinkedList<BackPoint> backPath = new LinkedList<BackPoint>();
        
        private bool lockLoadScene;

        public bool lockBack { get; set; }


        public override void Awake()
        {
            base.Awake();
            fadeOut = transform.FindChild("FADE_IN_menu").gameObject;
            lockLoadScene = false;
        }

        public void Start()
        {
            ShowMenu(currentMenu);
            SelectedButton(firstSelected);
        }

        public void Back()
        {
            // With one entry left the root menu stays, so Back on the start menu does nothing.
            if (lockBack || backPath.Count <= 1) return;
            if (backPath.Last != null) backPath.Last.Value.Hide();
            backPath.RemoveLast();
            if (backPath.Last != null) backPath.Last.Value.Show();
        }

        public void Exit()
        {
            Application.Quit();
        }

        public void LoadScene(string sceneName)
        {
            // Blocks a second coroutine while a fade is already running; GotoSelectedLevel sets
            // the flag and clears it just before loading.
            if (lockLoadScene == false)
            {
                StartCoroutine(GotoSelectedLevel(sceneName));
            }
        }

        System.Collections.IEnumerator GotoSelectedLevel(string sceneName)
        {
            lockLoadScene = true;
            Animator anim = fadeOut.GetComponent<Animator>();
            anim.SetBool("start", true);
            if (Calretro.Game.Music.MusicManager.instance != null)
                Calretro.Game.Music.MusicManager.instance.OnLevelMusicEnd();
            while (true)
            {
                // Checks every half second, so the load starts up to 0.5 s after the animator
                // reaches fade_in_menu_on.
                yield return new WaitForSeconds(0.5f);
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("fade_in_menu_on")) break;
            }
            lockLoadScene = false;
            Calretro.Game.Fx.FxLoaderView.LoadScene(sceneName);
        }

        public void ShowMenu(Menu menu)
        {
            if (backPath.Last != null) backPath.Last.Value.Hide();
            backPath.AddLast(new BackPoint(menu));
        }

        public void SelectedButton(GameObject gObject)
        {
            if (backPath.Last != null) backPath.Last.Value.SelectButton(gObject);
        }
    }
}
