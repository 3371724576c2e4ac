using UnityEngine;
using Calretro.Game.Behavior.Components;

namespace Calretro.Game.Behavior.Window {
    /// <summary>
    /// A tree node's editor window, drawn as a GUI window in its colour.
    /// </summary>
    public class UnitWindow {
        /// <summary>
        /// True while the add menu is open; no "..." answers then.
        /// </summary>
        public static bool isAddedUsed {
            get { return UnitArrang.arrang != null && UnitArrang.arrang.window.IsOpen; }
        }

        public readonly BComponent unit;
        public Rect rect;
        public Color color;

        public UnitWindow (BComponent unit) {
            this.unit = unit;
        }

        public void Draw (int id, Rect r) {
            rect = r;
            color = GUI.backgroundColor = GetWindowColor ();
            GUI.Window (id, r, i => DrawContentWindow (new Rect (0, 0, r.width, r.height)), unit.name);
        }

        protected virtual void DrawContentWindow (Rect r) {
        }

        protected virtual Color GetWindowColor () {
            return Color.white;
        }

        /// <summary>
        /// The add menu's callback: the new node goes under this window's node, after its children.
        /// </summary>
        protected void EventAddComponent (BComponent child) {
            child.AddChildren (0);
            unit.AddChild (child, unit.behaviors == null ? 0 : unit.behaviors.Length);
        }
    }

    public class WinComposit : UnitWindow {

        private Texture img;

        public WinComposit (BComponent unit) : base (unit) {
        }

        protected WinComposit (BComponent unit, string icon) : base (unit) {
            this.img = Resources.Load<Texture> (icon);
        }

        /// <summary>
        /// The node's icon, and the "..." button that opens the add menu.
        /// </summary>
        protected override void DrawContentWindow (Rect r) {
            GUI.DrawTexture (r, img);
            if (!UnitWindow.isAddedUsed && GUI.Button (new Rect (5, 5, 20, 20), "...")) {
                UnitArrang.arrang.window.MenuMoreComponent (EventAddComponent);
            }
        }
    }
}
