/*
 * Wraps Unity's Social API for achievements and leaderboards on Android and iPhone. Activate runs
 * lazily from Authenticate. On its first successful pass it fills two lookup tables from game
 * enums to platform ids and, on Android, initializes the Google Play Games platform. The show
 * methods sign in first if needed and then open the platform UI, while the report methods act only
 * for an already signed-in user and ignore the report result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
namespace Game
{
    public class SocialManager : Base.BaseSingleton<SocialManager>
    {

        /// <summary>
        /// Set only after a supported platform's tables are filled; it stops the same keys from
        /// being added twice, which Dictionary.Add would reject.
        /// </summary>
        private bool activated;
        public enum AchievementsName
        {
            Easy_Complete,
            Easy_Altars,
            Easy_Time,
            Normal_Complete,
            Normal_Altars,
            Normal_Time,
            Hard_Complete,
            Hard_Altars,
            Hard_Time
        }
        /// <summary>
        /// Maps each achievement to its platform id; stays empty on platforms other than Android
        /// and iPhone.
        /// </summary>
        private Dictionary<AchievementsName, string> achievementsList = new Dictionary<AchievementsName, string>();
        public enum LeaderBoardsName
        {
            Easy,
            Normal,
            Hard
        }
        private Dictionary<LeaderBoardsName, string> leaderBoardsList = new Dictionary<LeaderBoardsName, string>();
       
        /// <summary>
        /// Any exception is logged and leaves activated false, so a later Authenticate call runs
        /// this again.
        /// </summary>
        private void Activate()
        {

            try
            {
                if (!activated)
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        achievementsList.Add(AchievementsName.Easy_Complete, GPServices.achievement_apprentice__win);
                        achievementsList.Add(AchievementsName.Easy_Altars, GPServices.achievement_apprentice__altars);
                        achievementsList.Add(AchievementsName.Easy_Time, GPServices.achievement_apprentice__time);

                        achievementsList.Add(AchievementsName.Normal_Complete, GPServices.achievement_warrior__win);
                        achievementsList.Add(AchievementsName.Normal_Altars, GPServices.achievement_warrior__altars);
                        achievementsList.Add(AchievementsName.Normal_Time, GPServices.achievement_warrior__time);

                        achievementsList.Add(AchievementsName.Hard_Complete, GPServices.achievement_sage__win);
                        achievementsList.Add(AchievementsName.Hard_Altars, GPServices.achievement_sage__altars);
                        achievementsList.Add(AchievementsName.Hard_Time, GPServices.achievement_sage__time);

                        leaderBoardsList.Add(LeaderBoardsName.Easy, GPServices.leaderboard_apprentice);
                        leaderBoardsList.Add(LeaderBoardsName.Normal, GPServices.leaderboard_warrior);
                        leaderBoardsList.Add(LeaderBoardsName.Hard, GPServices.leaderboard_sage);

                        // Builds the default client configuration, initializes the Play Games
                        // platform with it, and then activates that platform as the Social
                        // implementation, so later Social calls go to Google Play Games.
                        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
                        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
                        GooglePlayGames.PlayGamesPlatform.Activate();
                        activated = true;
                    } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                        achievementsList.Add(AchievementsName.Easy_Complete, "Apprentice_Complete");
                        achievementsList.Add(AchievementsName.Easy_Altars, "Apprentice_Altars");
                        achievementsList.Add(AchievementsName.Easy_Time, "Apprentice_Time");

                        achievementsList.Add(AchievementsName.Normal_Complete, "Warrior_Complete");
                        achievementsList.Add(AchievementsName.Normal_Altars, "Warrior_Altars");
                        achievementsList.Add(AchievementsName.Normal_Time, "Warrior_Time");

                        achievementsList.Add(AchievementsName.Hard_Complete, "Sage_Complete");
                        achievementsList.Add(AchievementsName.Hard_Altars, "Sage_Altars");
                        achievementsList.Add(AchievementsName.Hard_Time, "Sage_Time");
                        leaderBoardsList.Add(LeaderBoardsName.Easy, "Apprentice_LB");
                        leaderBoardsList.Add(LeaderBoardsName.Normal, "Warriof_LB");
                        leaderBoardsList.Add(LeaderBoardsName.Hard, "Sage_LB");
                        activated = true;
                    }
                }
            }catch(System.Exception ex)
            {
                Debug.Log("Error activating socials");
                Debug.Log(ex.Message);
            }
        }
              
        /// <summary>
        /// The callback runs whether sign-in succeeds or fails. It also runs at once when the
        /// platform is unsupported or the user is already signed in, so callers must recheck
        /// Social.localUser.authenticated themselves.
        /// </summary>
        public void Authenticate(Action callback = null)
        {
            Activate();
            if (activated && !Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) => {
                    if (callback != null)
                        callback();
                });
            }
            else
            {
                if (callback != null)
                    callback();
            }
        }

        public void ShowAchievements()
        {
            var access = new Action(()=>{
                // Rechecked here because Authenticate calls back even when sign-in fails.
                if (Social.localUser.authenticated)
                {
                    Social.ShowAchievementsUI();
                }
            });
            if (!Social.localUser.authenticated)
            {
                Authenticate(access);
            }
            else
            {
                access();
            }
        }

        /// <summary>
        /// Does nothing, with no error, unless the user is signed in. Progress 100 reports the
        /// achievement as fully completed, and the success result is discarded.
        /// </summary>
        public void CompleteAchievement(AchievementsName name)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(achievementsList[name], 100, (bool success) =>
                {
                });
            }
        }

        /// <summary>
        /// Follows the same sign-in-then-show flow as ShowAchievements, but opens the leaderboard
        /// UI instead.
        /// </summary>
        public void ShowLeaderBoards()
        {
            var access = new Action(() => {
                if (Social.localUser.authenticated)
                {
                    Social.ShowLeaderboardUI();
                }
            });
            if (!Social.localUser.authenticated)
            {
                Authenticate(access);
            }
            else
            {
                access();
            }
        }

        /// <summary>
        /// Reports value as the score on the mapped leaderboard, only for a signed-in user;
        /// failures are ignored.
        /// </summary>
        public void AddToLeaderBoard(LeaderBoardsName name, int value)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(value, leaderBoardsList[name], (bool success) =>
                {
                });
            }
        }
    }
}
