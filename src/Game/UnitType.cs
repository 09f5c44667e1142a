/*
 * Three unit kinds; UnitLogic pools each separately and dispatches PoolUnit on this value.
 */
namespace Game
{
	public enum UnitType { SOLDIER, DARK_SOLDIER, DARK_HEAVY };
}
