/*
 * Wraps SceneManager: currentLevelName reads the active scene's name, and LoadScene asks for a
 * scene by name.
 */
using UnityEngine.SceneManagement;

namespace Calretro.Game.Fx
{
    /// <summary>
    /// Loads the game's scenes.
    /// </summary>
    public static class FxLoaderView
    {
        public static string currentLevelName
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
        }
    }
}
