/*
 * Window subclasses of WinComposit that each fix a semi-transparent tint, 0.8 alpha, returned from
 * GetWindowColor and shared by every instance through a static field. WinInverter and
 * WinRandomSelector load their own icon and draw it in DrawContentWindow, with a "..." button that
 * opens a component menu. The other four pass an icon resource name to the base constructor
 * instead.
 */
using UnityEngine;
using Calretro.Game.Behavior.Components;

namespace Calretro.Game.Behavior.Window {
    public class WinInverter : WinComposit {

        private Texture img;

        public WinInverter(BComponent unit) : base (unit) { 
            // Resources.Load finds the texture by name only among assets in a Resources folder,
            // and returns null when none matches.
            this.img = global::UnityEngine.Resources.Load<Texture>("ico_invert");
        }

        public static readonly Color COLOR = new Color (0.5f, 0.5f, 0.5f, 0.8f);
        protected override void DrawContentWindow (Rect r) {
            // The icon fills the whole rect and is drawn first, so the button drawn after it
            // appears on top.
            GUI.DrawTexture (r, img);
            // The && short-circuits, so while UnitWindow.isAddedUsed is true GUI.Button is never
            // called and no button is shown.
            if (!UnitWindow.isAddedUsed &&  GUI.Button (new Rect (5, 5, 20, 20), "...")) {
                // A click hands EventAddComponent to the shared window's MenuMoreComponent as the
                // callback.
                UnitArrang.arrang.window.MenuMoreComponent (EventAddComponent);
            }
        }

        protected override Color GetWindowColor () {
            return COLOR;
        }
    }

    public class WinRandomSelector : WinComposit {
        
        private Texture img;

        public WinRandomSelector(BComponent unit) : base (unit) { 
            this.img = Resources.Load<Texture>("ico_random");
        }

        /// <summary>
        /// The f suffix forces float division, so 87 / 255f gives about 0.34; plain 87 / 255 would
        /// be integer division giving 0.
        /// </summary>
        public static readonly Color COLOR = new Color (87 / 255f, 136 / 255f, 242 / 255f, 0.8f);
        protected override void DrawContentWindow (Rect r) {
            GUI.DrawTexture (r, img);

            if (!UnitWindow.isAddedUsed && GUI.Button (new Rect (5, 5, 20, 20), "...")) {
                UnitArrang.arrang.window.MenuMoreComponent (EventAddComponent);
            }
        }

        protected override Color GetWindowColor () {
            return COLOR;
        }
    }

    public class WinRootSelector : WinComposit {

        public WinRootSelector(BComponent unit) : base (unit, "ico_root") { }

        public static readonly Color COLOR = new Color (0.9f, 0.3f, 0.3f, 0.8f);
        protected override Color GetWindowColor () {
            return COLOR;
        }
    }

    public class WinSelector : WinComposit {

        public WinSelector(BComponent unit) : base (unit, "ico_selector") { }

        public static readonly Color COLOR = new Color (0.3f, 0.8f, 0.3f, 0.8f);
        protected override Color GetWindowColor () {
            return COLOR;
        }
    }

    public class WinSequence : WinComposit {

        public WinSequence(BComponent unit) : base (unit, "ico_sequence") { }

        public static readonly Color COLOR = new Color (0.9f, 0.8f, 0.2f, 0.8f);
        protected override Color GetWindowColor () {
            return COLOR;
        }
    }

    public class WinUntilFalse : WinComposit {

        public WinUntilFalse(BComponent unit) : base (unit, "ico_untilfalse") { }

        public static readonly Color COLOR = new Color (0.7f, 0.4f, 0.9f, 0.8f);
        protected override Color GetWindowColor () {
            return COLOR;
        }
    }
}
