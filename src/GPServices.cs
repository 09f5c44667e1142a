/*
 * String constants naming the game's achievement and leaderboard IDs. There are three tiers (sage,
 * apprentice, warrior). Each tier has three achievements, for altars, time and win, plus one
 * leaderboard, making twelve constants. The constants hold no logic and are meant to be passed
 * wherever an achievement or leaderboard ID is needed.
 */
using UnityEngine;

public static class GPServices
{
	public const string achievement_sage__altars = "ACHIEVEMENT_SAGE_ALTARS_ID";
	public const string achievement_apprentice__time = "ACHIEVEMENT_APPRENTICE_TIME_ID";
	public const string achievement_warrior__time = "ACHIEVEMENT_WARRIOR_TIME_ID";
	public const string leaderboard_apprentice = "LEADERBOARD_APPRENTICE_ID";
	public const string achievement_apprentice__win = "ACHIEVEMENT_APPRENTICE_WIN_ID";
	public const string achievement_warrior__altars = "ACHIEVEMENT_WARRIOR_ALTARS_ID";
	public const string achievement_apprentice__altars = "ACHIEVEMENT_APPRENTICE_ALTARS_ID";
	public const string achievement_sage__win = "ACHIEVEMENT_SAGE_WIN_ID";
	public const string leaderboard_warrior = "LEADERBOARD_WARRIOR_ID";
	public const string achievement_warrior__win = "ACHIEVEMENT_WARRIOR_WIN_ID";
	public const string leaderboard_sage = "LEADERBOARD_SAGE_ID";
	public const string achievement_sage__time = "ACHIEVEMENT_SAGE_TIME_ID";
}
