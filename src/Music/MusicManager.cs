using UnityEngine;
using Calretro.Game.Singleton;

namespace Calretro.Game.Music
{
    /// <summary>
    /// The music player, kept across scenes.
    /// </summary>
    public class MusicManager : SingleDontDestroy<MusicManager>
    {
        public void OnLevelMusicEnd()
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
