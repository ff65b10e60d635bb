/*
 * Base asset holding the settings for one game mode: labels, goal score options and defaults,
 * counters shown, boneyard and spinner rules, and hand sizes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameModeConfig : ScriptableObject
{
    public string Name;
    public LocalizationString LocalizedName;
    public LocalizationString GoalScoreLabel;
    public List<int> GoalsScoreOptions = new List<int>();
    public bool IsBoneyardCounterVisible;
    public bool IsBoardCounterVisible;
    public int DefaultNumberOfPlayers;
    public int DefaultGoalScoreOptionIndex;
    public bool IsBoneyard;
    public bool IsSpinner;
    public int DrawTilesFor2Players;
    public int DrawTilesForMoreThan2Players;
}
