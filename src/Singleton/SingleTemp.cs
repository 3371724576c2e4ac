using UnityEngine;

namespace Calretro.Game.Singleton
{
	/// <summary>
	/// Singleton for the scene's lifetime: instance is the last one woken and goes with its scene.
	/// </summary>
	public class SingleTemp<T> : MonoBehaviour where T : SingleTemp<T>
	{
		public static T instance;

		public virtual void Awake ()
		{
			instance = (T)this;
		}
	}

	/// <summary>
	/// Singleton kept across scene loads: the first one stays, and a later copy removes itself.
	/// </summary>
	public class SingleDontDestroy<T> : MonoBehaviour where T : SingleDontDestroy<T>
	{
		public static T instance;

		public virtual void Awake ()
		{
			if (instance != null && instance != this) {
				Destroy (gameObject);
				return;
			}
			instance = (T)this;
			DontDestroyOnLoad (gameObject);
		}
	}
}
