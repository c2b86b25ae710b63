/*
 * Named Unity layer indices, plus helpers that turn lists of them into layer bit masks.
 */
namespace ProjectConstants
{
	public static class Layers
	{
		public const int DEFAULT = 0;

		public const int TRANSPARENT_FX = 1;

		public const int IGNORE_RAYCAST = 2;

		public const int WATER = 4;

		public const int UI = 5;

		public const int PLATFORM = 8;

		public const int GLOBAL_PROJECTOR_LAYER = 9;

		public const int ENEMY = 10;

		public const int PROJECTILE = 11;

		public const int ENTITY_TRIGGER_AREA = 12;

		public const int INTERACTION_TRIGGER = 13;

		public const int PROPS = 14;

		public const int COLLECTIBLE = 15;

		public const int COMPANION = 16;

		public static int onlyIncluding(params int[] layers)
		{
			int mask = 0;
			foreach (int layer in layers)
			{
				// Each index sets its own bit: (ENEMY, PROPS) gives 1024 | 16384 = 17408. No
				// arguments give 0, and duplicates change nothing.
				mask |= 1 << layer;
			}
			return mask;
		}

		public static int everythingBut(params int[] layers)
		{
			// Bitwise complement, so everythingBut(UI) clears only bit 5 and leaves every other
			// bit set.
			return ~onlyIncluding(layers);
		}
	}
}
