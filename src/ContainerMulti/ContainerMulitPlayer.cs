using System.Collections.Generic;
using UnityEngine;
using Calretro.Game.Fx;
using Calretro.Game.Gui.CoOp;
using Calretro.Game.Inputs;

namespace Calretro.Game.ContainerMulti
{
    /// <summary>
    /// What a joined player takes into the level: his control, his portrait and his slot.
    /// </summary>
    public class Container
    {
        public readonly MultiPlayerControl control;
        public readonly int instanceID;
        public readonly int playerNumber;

        public Container(MultiPlayerControl control, int instanceID, int playerNumber)
        {
            this.control = control;
            this.instanceID = instanceID;
            this.playerNumber = playerNumber;
        }
    }

    /// <summary>
    /// The co-op players picked in the lobby, kept across the load of their level.
    /// </summary>
    public class ContainerMulitPlayer : MonoBehaviour
    {
        public static ContainerMulitPlayer instance;

        public readonly List<Container> containers = new List<Container>();

        /// <summary>
        /// Keeps a container for each joined slot; the level is loaded by SetMultiLevel.
        /// </summary>
        public void Add(List<CoOpPlayerSelected> players, string levelName)
        {
            foreach (var player in players)
            {
                if (!player.isEmpty) containers.Add(player.container);
            }
        }

        /// <summary>
        /// Replaces the players kept before, survives the scene load and loads the level.
        /// </summary>
        public void SetMultiLevel(string name)
        {
            if (instance != null) Destroy(instance.gameObject);
            instance = this;
            DontDestroyOnLoad(gameObject);
            FxLoaderView.LoadScene(name);
        }
    }
}
