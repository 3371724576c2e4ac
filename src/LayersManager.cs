/*
 * Player and wall layers and their masks: 1 << 8 = 256 and 1 << 9 = 512.
 */
namespace Calretro.Game
{
	public static class LayersManager
	{
		public const int LAYER_PLAYER = 8;
		public const int LAYER_WALL = 9;

		public const int LAYER_MASK_PLAYER = 1 << LAYER_PLAYER;
		public const int LAYER_MASK_WALL = 1 << LAYER_WALL;
	}
}
