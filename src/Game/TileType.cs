/*
 * Kinds of tile content, covering empty, buildings, available-resource states, roots, altar and
 * reserved.
 */
namespace Game
{
	public enum TileType { EMPTY, SEEDER, WATER_EXTRACTOR, NUTRIENT_EXTRACTOR, PROTECTOR,
		BARRACKS, SAGE, SEEDER_AVAILABLE, WATER_AVAILABLE, NUTRIENT_AVAILABLE, DARK_BARRACKS, ROOTS, ALTAR, RESERVED };
}
