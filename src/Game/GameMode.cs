/*
 * Three game difficulty modes: easy, normal and hard.
 */
namespace Game
{
	public enum GameMode { EASY, NORMAL, HARD };
}
