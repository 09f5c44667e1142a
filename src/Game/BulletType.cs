/*
 * Three bullet kinds; UnitLogic keeps a separate pool for each and routes returned bullets by this
 * value.
 */
namespace Game
{
	public enum BulletType { SOLDIER, DARK_SOLDIER, PROTECTOR };
}
