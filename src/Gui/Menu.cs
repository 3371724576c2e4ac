using UnityEngine;
using UnityEngine.EventSystems;

namespace Calretro.Game.Gui
{
    /// <summary>
    /// A menu screen; its animator's "IsOpen" shows or hides it.
    /// </summary>
    public class Menu : MonoBehaviour
    {
        public bool IsOpen
        {
            get { return GetComponent<Animator>().GetBool("IsOpen"); }
            set { GetComponent<Animator>().SetBool("IsOpen", value); }
        }
    }

    /// <summary>
    /// A step of the menus' history: it opens its menu when made, and keeps the button selected in it.
    /// </summary>
    public class BackPoint
    {
        private readonly Menu menu;
        private GameObject selected;

        public BackPoint(Menu menu)
        {
            this.menu = menu;
            menu.IsOpen = true;
        }

        public void Hide()
        {
            menu.IsOpen = false;
        }

        public void Show()
        {
            menu.IsOpen = true;
            SelectButton(selected);
        }

        public void SelectButton(GameObject button)
        {
            selected = button;
            EventSystem.current.SetSelectedGameObject(button);
        }
    }
}
