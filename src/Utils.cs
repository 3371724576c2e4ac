namespace Calretro.Game
{
	public static class Utils
	{
		/// <summary>
		/// Both bounds are included, so (0, Count - 1) can give every index.
		/// </summary>
		public static int RandomRange (int from, int to)
		{
			return UnityEngine.Random.Range (from, to + 1);
		}

		public static float RandomRange (float from, float to)
		{
			return UnityEngine.Random.Range (from, to);
		}
	}
}
