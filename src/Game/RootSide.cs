/*
 * Five positions: the four sides plus center.
 */
namespace Game
{
	public enum RootSide { LEFT, RIGHT, TOP, BOTTOM, CENTER };
}
