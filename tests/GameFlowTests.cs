/*
 * Plays one whole game in each mode against the AI through GameWorld and checks what the game
 * leaves in the saved mode state. It checks statistics, the highest score, the AI's difficulty and
 * win/lose tracker, and the boneyard draws.
 */
using System.Linq;
using DominoLogic;
using UnityEngine;
using Xunit;

public class GameFlowTests
{
    [Theory]
    [InlineData(GameModeType.Block)]
    [InlineData(GameModeType.Draw)]
    [InlineData(GameModeType.AllFives)]
    public void WholeGameAgainstTheAiUpdatesStatisticsDifficultyAndClearsTheSave(GameModeType modeType)
    {
        GameWorld.Start(seed: 1);
        var difficulty = GameData.Instance.State.Ai.DifficultyLevel;
        var world = GameWorld.StartGame(modeType);
        var mode = GameController.Instance.Mode;
        // A saved game exists as soon as the game starts and must be gone once it ends.
        Assert.True(GameData.Instance.GetCurrentModeState().IsSavedGame());

        world.PlayToEnd();

        var state = GameData.Instance.GetCurrentModeState();
        var myTeam = ActorControllerRegistry.Instance.MyPlayer.PlayerReference.Team;
        bool won = world.GameWinner == myTeam;
        Assert.False(state.IsSavedGame());
        Assert.Equal(1, state.Statistics.Played);
        Assert.Equal(won ? 1 : 0, state.Statistics.Won);
        Assert.Equal(won ? 0 : 1, state.Statistics.Lost);
        Assert.Equal(mode.GetTeamScore(myTeam), state.Statistics.HighestScore);
        Assert.True(mode.GetTeamScore(world.GameWinner.Value) >= state.GoalScore);
        // One game leaves the difficulty level unchanged and moves the tracker by one, up on a win
        // and down on a loss.
        Assert.Equal(difficulty, GameData.Instance.State.Ai.DifficultyLevel);
        Assert.Equal(won ? 1 : -1, GameData.Instance.State.Ai.WinLoseTracker);
        // Only Block has no boneyard draws; the other modes are expected to draw at least once
        // with this seed.
        Assert.Equal(modeType != GameModeType.Block, world.BoneyardDraws > 0);
    }
}
