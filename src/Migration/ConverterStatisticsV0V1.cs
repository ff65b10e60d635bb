/*
 * Detects and converts version 0 game statistics into GameStateModeStatistics objects; those
 * statistics sit in per-mode PlayerPrefs keys read through StatisticsV0. The version is the stored
 * one if the statistics_version key exists, otherwise 0 when old data is found, otherwise unknown.
 * A caller checks HasToBeConverted, takes GetAllConvertedStatistics, then calls FinishConvertion
 * so later checks see version 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Migration
{
    public class ConverterStatisticsV0V1 : Singleton<ConverterStatisticsV0V1>
    {
        public const int ObsoletVersion = 0;
        public const int CurrentVersion = 1;

        const string versionPrefs = "statistics_version";

        public bool HasToBeConverted
        {
            get
            {
                int? version = Version;
                // Null means there is no version key and no old data, as on a fresh install, so
                // nothing converts. Version 0 converts, and version 1, written by
                // FinishConvertion, does not.
                return version != null && version < CurrentVersion;
            }
        }

        public int? Version
        {
            get { return GetStoredVersion ?? (StatisticsV0.HasObsoleteData ? ObsoletVersion : (int?)null); }
        }

        public int? GetStoredVersion
        {
            get { return PlayerPrefs.HasKey(versionPrefs) ? (int?)PlayerPrefs.GetInt(versionPrefs) : null; }
        }

        public Dictionary<GameModeType, GameStateModeStatistics> GetAllConvertedStatistics()
        {
            var statistics = new Dictionary<GameModeType, GameStateModeStatistics>();
            statistics.Add(GameModeType.AllFives, GetConvertedStatistics(GameModeType.AllFives));
            statistics.Add(GameModeType.Draw, GetConvertedStatistics(GameModeType.Draw));
            statistics.Add(GameModeType.Block, GetConvertedStatistics(GameModeType.Block));
            return statistics;
        }

        private GameStateModeStatistics GetConvertedStatistics(GameModeType modeType)
        {
            // StatisticsV0 is shared static state: each Load call overwrites its four values, so
            // they must be copied right after the mode is loaded.
            var statisticsV0 = new GameStateModeStatistics();

            // A mode outside these three cases loads nothing and copies whatever the previous load
            // left behind.
            switch (modeType)
            {
                case GameModeType.AllFives:
                    StatisticsV0.LoadValuesAllFives();
                    break;
                case GameModeType.Draw:
                    StatisticsV0.LoadValuesDraw();
                    break;
                case GameModeType.Block:
                    StatisticsV0.LoadValuesBlock();
                    break;
            }

            statisticsV0.HighestScore = StatisticsV0.HighScore;
            statisticsV0.Lost = StatisticsV0.GamesLost;
            statisticsV0.Won = StatisticsV0.GamesWon;
            statisticsV0.Played = StatisticsV0.GamesPlayed;

            return statisticsV0;
        }

        public void FinishConvertion()
        {
            PlayerPrefs.SetInt(versionPrefs, CurrentVersion);
        }
    }
}
