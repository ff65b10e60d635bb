/*
 * Reads version 0 statistics from PlayerPrefs keys formed from a prefix plus a GameModes name, for
 * example games_won_DRAW. The four static properties act as one shared buffer: each LoadValues
 * method fills them for one mode, and the converter copies them out before loading the next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Migration
{
    [System.Serializable]
    public static class StatisticsV0
    {
        public static int GamesPlayed { get; set; }
        public static int GamesWon { get; set; }
        public static int GamesLost { get; set; }
        public static int HighScore { get; set; }

        public static bool HasObsoleteData
        {
            get
            {
                // Only these three modes are checked, matching the three LoadValues methods.
                var gameModes = new List<GameModes> { GameModes.MULT_5, GameModes.DRAW, GameModes.BLOCK };
                int sum = 0;
                foreach (var gameMode in gameModes)
                {
                    // PlayerPrefs.GetInt yields 0 for a missing key, so a mode with no keys adds
                    // nothing. The four values are combined with a bitwise OR, which is nonzero
                    // when any one of them is nonzero: played 3 and won 1 give 3|1 = 3.
                    sum += PlayerPrefs.GetInt("games_played_" + gameMode) | PlayerPrefs.GetInt("games_won_" + gameMode) | PlayerPrefs.GetInt("games_lost_" + gameMode) | PlayerPrefs.GetInt("high_score_" + gameMode);
                }
                // A total above zero counts as old data. With no keys at all the total is 0 and
                // the result is false.
                return sum > 0;
            }
        }

        public static void LoadValuesAllFives()
        {
            var name = GameModes.MULT_5.ToString();
            GamesPlayed = PlayerPrefs.GetInt("games_played_" + name);
            GamesWon = PlayerPrefs.GetInt("games_won_" + name);
            GamesLost = PlayerPrefs.GetInt("games_lost_" + name);
            HighScore = PlayerPrefs.GetInt("high_score_" + name);
        }

        public static void LoadValuesDraw()
        {
            var name = GameModes.DRAW.ToString();
            GamesPlayed = PlayerPrefs.GetInt("games_played_" + name);
            GamesWon = PlayerPrefs.GetInt("games_won_" + name);
            GamesLost = PlayerPrefs.GetInt("games_lost_" + name);
            HighScore = PlayerPrefs.GetInt("high_score_" + name);
        }

        public static void LoadValuesBlock()
        {
            var name = GameModes.BLOCK.ToString();
            GamesPlayed = PlayerPrefs.GetInt("games_played_" + name);
            GamesWon = PlayerPrefs.GetInt("games_won_" + name);
            GamesLost = PlayerPrefs.GetInt("games_lost_" + name);
            HighScore = PlayerPrefs.GetInt("high_score_" + name);
        }
    }
}
