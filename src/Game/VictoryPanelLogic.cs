/*
 * Runs the victory screen. Show(true) stops the game, clears the saved game, hides every score
 * line, pulls the camera back, lights up seeder and sage tiles, and starts the ShowScore
 * coroutine. ShowScore reveals the score lines one at a time while building a running total. The
 * total is the base score, plus unused bonus seconds times bonusPerSecond, plus altars times
 * bonusPerAltar, minus lost structures times penaltyPerStructureLost, floored at zero. It then
 * updates the per-mode best score, completion and bonus flags in the settings save, reports the
 * win to analytics, and after authentication posts achievements and the leaderboard score.
 * ContinueButton hides the panel and restarts the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
    public class VictoryPanelLogic : Base.BaseMonoBehaviour
    {
        /// <summary>
        /// Each label and value pair is hidden by Show and faded in by ShowScore in a fixed order.
        /// </summary>
        public Text gameTimeText;
        public Text baseScoreLabel;
        public Text baseScoreValue;
        public Text lostTreesLabel;
        public Text lostTreesValue;
        public Text altarLabel;
        public Text altarValue;
        public Text bonusTimeLabel;
        public Text bonusTimeValue;
        public Text totalScoreLabel;
        public Text totalScoreValue;
        public Text highScoreLabel;
        public Text highScoreValue;
        public Text newHighScore;
        public Text hardUnlocked;
        public GameObject continueButton;

        public void Show(bool show)
        {
            if (show)
            {
                // Units, bullets and the warning timer all check gameStarted or scale time by it,
                // so clearing it freezes the level behind the panel.
                LevelLogic.instance.gameStarted = false;

                // The saved game is cleared as soon as the win is shown, before the score sequence
                // runs.
                SaveData.ClearSavedGame();

                // Hide texts first
                gameTimeText.gameObject.SetActive(false);
                // Everything starts hidden so each line appears only when ShowScore reaches it.
                baseScoreLabel.gameObject.SetActive(false);
                baseScoreValue.gameObject.SetActive(false);
                lostTreesLabel.gameObject.SetActive(false);
                lostTreesValue.gameObject.SetActive(false);
                altarLabel.gameObject.SetActive(false);
                altarValue.gameObject.SetActive(false);
                bonusTimeLabel.gameObject.SetActive(false);
                bonusTimeValue.gameObject.SetActive(false);
                totalScoreLabel.gameObject.SetActive(false);
                totalScoreValue.gameObject.SetActive(false);
                highScoreLabel.gameObject.SetActive(false);
                highScoreValue.gameObject.SetActive(false);
                newHighScore.gameObject.SetActive(false);
                hardUnlocked.gameObject.SetActive(false);
                continueButton.SetActive(false);

                UILogic.instance.CenterCamera(false);
                UILogic.instance.cameraLogic.ZoomCamera(UILogic.instance.cameraLogic.zoomMax, 5f);

                ShowWinLights();

                TransitionIn();

                // The coroutine is started by name, matching the ShowScore method below.
                StartCoroutine("ShowScore");
            }
            else
            {
                TransitionOut();
            }
        }

        void ShowWinLights()
        {
            if (TileLogic.instance.tiles != null)
            {
                for (int i = 0; i < TileLogic.instance.tiles.Length; i++)
                {
                    if (TileLogic.instance.tiles[i] != null)
                    {
                        for (int j = 0; j < TileLogic.instance.tiles[i].Length; j++)
                        {
                            Tile tile = TileLogic.instance.tiles[i][j];
                            // Seeder, available seeder and sage tiles each get a win light drawn
                            // two orders above the tile.
                            if (tile.type == TileType.SEEDER || tile.type == TileType.SEEDER_AVAILABLE || tile.type == TileType.SAGE)
                            {
                                ParticleLogic.instance.GetWinLight(tile.transform, tile.order + 2);
                            }
                        }
                    }
                }
            }
        }

        IEnumerator ShowScore()
        {
            // Play time is floored to whole seconds. This value drives both the displayed time and
            // the time bonus.
            int gameTime = Mathf.FloorToInt(LevelLogic.instance.gameTime);

            // Each assignment to scoreLabel.score updates the total shown on screen.
            Base.BaseScoreLabelUI scoreLabel = totalScoreValue.GetComponent<Base.BaseScoreLabelUI>();

            int totalScore = 0;

            LevelLogic.instance.Pause(true, false);

            // Timeline: the win sound plays at 0.5 s, the time appears 7 s later, then each score
            // line follows at 2 second intervals.
            yield return Base.BaseQuick.WaitTime(0.5f, false);

            UILogic.instance.PlaySound("win");

            yield return Base.BaseQuick.WaitTime(7f, false);

            gameTimeText.text = TextLogic.instance.PausePanel_GameTime.GetText() + Base.BaseQuick.SecondsToTimeString(gameTime, false, false, true, false);
            gameTimeText.gameObject.TransitionIn();

            yield return Base.BaseQuick.WaitTime(2, false);

            baseScoreValue.text = LevelLogic.instance.config.baseScore.ToString();
            baseScoreLabel.gameObject.TransitionIn();
            baseScoreValue.gameObject.TransitionIn();
            totalScoreLabel.gameObject.TransitionIn();
            totalScoreValue.gameObject.TransitionIn();

            // The running total starts from the configured base score.
            totalScore += LevelLogic.instance.config.baseScore;
            scoreLabel.score = totalScore;

            yield return Base.BaseQuick.WaitTime(2, false);

            // The bonus is the mode's time limit in minutes converted to seconds, minus play time,
            // floored at zero. For example, a limit of 20 gives 1200 s, and a game time of 1000
            // leaves 200 s; at bonusPerSecond 5 that adds 1000 points. A mode not listed in the
            // switch gets no bonus.
            int bonusTime = 0;
            switch (LevelLogic.instance.gameMode)
            {
                case GameMode.EASY:
                    bonusTime = LevelLogic.instance.config.bonus_timeEasy * 60 - gameTime;
                    break;

                case GameMode.NORMAL:
                    bonusTime = LevelLogic.instance.config.bonus_timeNormal * 60 - gameTime;
                    break;

                case GameMode.HARD:
                    bonusTime = LevelLogic.instance.config.bonus_timeHard * 60 - gameTime;
                    break;
            }

            if (bonusTime < 0)
            {
                bonusTime = 0;
            }

            bonusTimeValue.text = bonusTime.ToString() + " X " + LevelLogic.instance.config.bonusPerSecond;
            bonusTimeLabel.gameObject.TransitionIn();
            bonusTimeValue.gameObject.TransitionIn();

            totalScore += bonusTime * LevelLogic.instance.config.bonusPerSecond;
            scoreLabel.score = totalScore;

            yield return Base.BaseQuick.WaitTime(2, false);

            altarValue.text = LevelLogic.instance.constructed.altars.ToString() + " X " + LevelLogic.instance.config.bonusPerAltar;
            altarLabel.gameObject.TransitionIn();
            altarValue.gameObject.TransitionIn();

            // Each constructed altar adds bonusPerAltar.
            totalScore += LevelLogic.instance.constructed.altars * LevelLogic.instance.config.bonusPerAltar;
            scoreLabel.score = totalScore;

            yield return Base.BaseQuick.WaitTime(2, false);

            lostTreesValue.text = LevelLogic.instance.endStats.structuresLosts.ToString() + " X " + LevelLogic.instance.config.penaltyPerStructureLost;
            lostTreesLabel.gameObject.TransitionIn();
            lostTreesValue.gameObject.TransitionIn();

            // Lost structures are subtracted and the total is floored at zero. For example, a
            // total of 900 with 4 losses at 300 each gives -300, which becomes 0.
            totalScore -= LevelLogic.instance.endStats.structuresLosts * LevelLogic.instance.config.penaltyPerStructureLost;
            if (totalScore < 0)
            {
                totalScore = 0;
            }
            scoreLabel.score = totalScore;

            yield return Base.BaseQuick.WaitTime(2, false);

            // firstWin is later sent to analytics and is set only when the mode's completed flag
            // was still false.
            bool firstWin = false;
            SaveData.SettingsData save = SaveData.GetSettingsData();
            switch (LevelLogic.instance.gameMode)
            {
                case GameMode.EASY:
                    // The stored best is replaced when it is 0 or lower than this score; a tie
                    // keeps the old value. Completion and firstWin are set only inside this
                    // branch.
                    if (save.easyBestScore == 0 || save.easyBestScore < totalScore)
                    {
                        save.easyBestScore = totalScore;
                        highScoreValue.text = totalScore.ToString();
                        newHighScore.gameObject.TransitionIn();
                        if (!save.easyCompleted)
                        {
                            firstWin = true;
                        }
                        save.easyCompleted = true;
                    }
                    else
                    {
                        highScoreValue.text = save.easyBestScore.ToString();
                    }
                    // Bonus1 needs exactly four altars. Bonus2 needs play time strictly under the
                    // limit, which is the same condition as bonusTime > 0 used for the time
                    // achievement.
                    if (LevelLogic.instance.constructed.altars == 4)
                    {
                        save.easyBonus1 = true;
                    }
                    if (gameTime < LevelLogic.instance.config.bonus_timeEasy * 60)
                    {
                        save.easyBonus2 = true;
                    }
                    break;

                case GameMode.NORMAL:
                    if (save.normalBestScore == 0 || save.normalBestScore < totalScore)
                    {
                        save.normalBestScore = totalScore;
                        highScoreValue.text = totalScore.ToString();
                        newHighScore.gameObject.TransitionIn();
                        if (!save.normalCompleted)
                        {
                            firstWin = true;
                            // The hard-unlocked notice appears only on the first recorded normal
                            // completion.
                            hardUnlocked.gameObject.TransitionIn();
                        }
                        save.normalCompleted = true;
                    }
                    else
                    {
                        highScoreValue.text = save.normalBestScore.ToString();
                    }
                    if (LevelLogic.instance.constructed.altars == 4)
                    {
                        save.normalBonus1 = true;
                    }
                    if (gameTime < LevelLogic.instance.config.bonus_timeNormal * 60)
                    {
                        save.normalBonus2 = true;
                    }
                    break;

                case GameMode.HARD:
                    if (save.hardBestScore == 0 || save.hardBestScore < totalScore)
                    {
                        save.hardBestScore = totalScore;
                        highScoreValue.text = totalScore.ToString();
                        newHighScore.gameObject.TransitionIn();
                        if (!save.hardCompleted)
                        {
                            firstWin = true;
                        }
                        save.hardCompleted = true;
                    }
                    else
                    {
                        highScoreValue.text = save.hardBestScore.ToString();
                    }
                    if (LevelLogic.instance.constructed.altars == 4)
                    {
                        save.hardBonus1 = true;
                    }
                    if (gameTime < LevelLogic.instance.config.bonus_timeHard * 60)
                    {
                        save.hardBonus2 = true;
                    }
                    break;
            }
            highScoreLabel.gameObject.TransitionIn();
            highScoreValue.gameObject.TransitionIn();
            // gamesWon increases on every win, and the whole save is written once after all flags
            // are set.
            save.gamesWon += 1;
            SaveData.SaveSettingsData(save);

            AnalyticsManager.WinGame(totalScore, firstWin);

            yield return Base.BaseQuick.WaitTime(2, false);

            continueButton.TransitionIn();
            // Achievements and the leaderboard score are posted inside the authentication
            // callback. The lambda captures bonusTime and totalScore from this coroutine.
            SocialManager.instance.Authenticate(() =>
            {
                switch (LevelLogic.instance.gameMode)
                {
                    case GameMode.EASY:
                        SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Easy_Complete);
                        if (LevelLogic.instance.constructed.altars == 4)
                        {
                            SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Easy_Altars);
                        }
                        if (bonusTime > 0)
                        {
                            SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Easy_Time);
                        }
                        SocialManager.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.Easy, totalScore);
                        break;
                    case GameMode.NORMAL:
                        SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Normal_Complete);
                        if (LevelLogic.instance.constructed.altars == 4)
                        {
                            SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Normal_Altars);
                        }
                        if (bonusTime > 0)
                        {
                            SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Normal_Time);
                        }
                        SocialManager.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.Normal, totalScore);
                        break;
                    case GameMode.HARD:
                        SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Hard_Complete);
                        if (LevelLogic.instance.constructed.altars == 4)
                        {
                            SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Hard_Altars);
                        }
                        if (bonusTime > 0)
                        {
                            SocialManager.instance.CompleteAchievement(SocialManager.AchievementsName.Hard_Time);
                        }
                        SocialManager.instance.AddToLeaderBoard(SocialManager.LeaderBoardsName.Hard, totalScore);
                        break;
                }
            });
        }

        public void ContinueButton()
        {
            InputManager.instance.uiClicked = true;
            UILogic.instance.PlaySound("click");

            // Hides this panel and sets playAgain and firstGame before reinitialising the level
            // with Init(false).
            Show(false);
            UILogic.instance.mainMenuPanel.playAgain = true;
            LevelLogic.instance.firstGame = true;
            LevelLogic.instance.Init(false);
        }
    }
}
