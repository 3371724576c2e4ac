using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calretro.Game.Behavior.Components;

namespace Calretro.Game.Behavior.Window {
    /// <summary>
    /// The tree editor: draws the windows of a unit's tree laid out as the tree, each node above its
    /// children and the leaves from left to right, then the add menu while it is open.
    /// </summary>
    public class UnitArrang : MonoBehaviour {
        public const float WIDTH = 100, HEIGHT = 60, GAP = 20;

        public static UnitArrang arrang;

        public Behaviors unit;
        public readonly WinMenu window = new WinMenu ();

        private int windowId;

        public void Awake () {
            arrang = this;
        }

        public void OnGUI () {
            windowId = 0;
            float x = GAP;
            Arrange (unit.root, 0, ref x);
            window.Draw ();
        }

        /// <summary>
        /// Draws the subtree with its leaves from x on; returns the node's own x.
        /// </summary>
        private float Arrange (BComponent node, int depth, ref float x) {
            var xs = new List<float> ();
            foreach (var child in node.behaviors ?? new BComponent[0])
                xs.Add (Arrange (child, depth + 1, ref x));
            float nodeX = xs.Count == 0 ? x : (xs.First () + xs.Last ()) / 2;
            if (xs.Count == 0)
                x += WIDTH + GAP;
            node.window.Draw (windowId++, new Rect (nodeX, GAP + depth * (HEIGHT + GAP), WIDTH, HEIGHT));
            return nodeX;
        }
    }

    /// <summary>
    /// The add menu: a button for each node kind that has a parameterless constructor. The picked
    /// kind is made new and handed to the window that opened the menu.
    /// </summary>
    public class WinMenu {
        public static readonly Rect RECT = new Rect (20, 700, 120, 130);

        public readonly Type[] kinds = typeof(BComponent).Assembly.GetTypes ()
            .Where (t => t.IsSubclassOf (typeof(BComponent)) && !t.IsAbstract && t.GetConstructor (Type.EmptyTypes) != null)
            .OrderBy (t => t.Name).ToArray ();

        private Action<BComponent> callback;

        public bool IsOpen {
            get { return callback != null; }
        }

        public void MenuMoreComponent (Action<BComponent> callback) {
            this.callback = callback;
        }

        public void Draw () {
            if (IsOpen)
                GUI.Window (-1, RECT, DrawMenu, "add");
        }

        private void DrawMenu (int id) {
            for (int i = 0; i < kinds.Length; i++) {
                if (GUI.Button (new Rect (10, 25 + i * 25, 100, 20), kinds [i].Name)) {
                    var add = callback;
                    callback = null;
                    add ((BComponent)Activator.CreateInstance (kinds [i]));
                }
            }
        }
    }
}
