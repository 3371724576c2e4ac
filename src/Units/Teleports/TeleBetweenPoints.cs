using System;
using UnityEngine;

namespace Calretro.Game.Units.Teleports
{
	public static class TeleBetweenPoints
	{
		/// <summary>
		/// A zone: its centre, as an offset from its object, and its size.
		/// </summary>
		[Serializable]
		public struct Trigger
		{
			public Vector2 position;
			public Vector2 size;
		}
	}
}
