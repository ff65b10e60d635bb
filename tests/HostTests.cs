/*
 * Runs the host from its first scene over a kept data folder, closes the engine mid-game and
 * launches again. It checks that the game resumes exactly where it stopped and that its finished
 * statistics are saved to disk. Launch runs frames until the wanted scene is active.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HostTests
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>The program's start: the first scene over the data folder, run until the scene loads.</summary>
    static void Launch(string folder, string scene)
    {
        Sdk.Clear(folder);
        Scenes.Register();
        SceneManager.LoadFirstScene(Scenes.Names[SceneType.GDPR]);
        Assert.True(Engine.RunUntil(() => Scene == scene, 300));
    }

    /// <summary>Hands, the tiles on the table, the team scores and whose turn it is.</summary>
    static string Snapshot(DominoLogic.GameMode mode)
    {
        // Joins each player's hand, the tiles on the table, both team scores and the current
        // player index with "|", so two game states can be compared as one string.
        return string.Join("|", mode.Players.Select(p => string.Join(",", p.Hand))) + "|" + string.Join(",", mode.Set.Where(t => t.IsOnTable))
            + "|" + mode.GetTeamScore(0) + ":" + mode.GetTeamScore(1) + "|" + mode.CurrenPlayerIndex;
    }

    [Fact]
    public void AGameStartedFromTheMenuResumesOnTheNextLaunchAndItsStatisticsAreSaved()
    {
        var folder = Sdk.Clear();
        Launch(folder, "Menu");
        GameData.Instance.State.CurrentModeType = GameModeType.AllFives;
        SceneLoader.Instance.Load(SceneType.Game);
        Engine.Frame();
        var world = GameWorld.Watch();
        Engine.Frame();
        // The game is left unfinished once five tiles are on the board, so the next launch has a
        // game in progress to resume.
        world.RunUntil(() => GameController.Instance.Mode.Board.TilesOnBoard >= 5);
        var before = Snapshot(GameController.Instance.Mode);
        Engine.Close();

        // The relaunch must land directly in the Game scene with the same hands, table, scores and
        // turn.
        Launch(folder, "Game");
        world = GameWorld.Watch();
        Engine.Frame();
        Assert.Equal(before, Snapshot(GameController.Instance.Mode));
        world.PlayToEnd();
        Engine.Close();

        // The engine is cleared back onto the folder so that the game state is read from disk
        // rather than from the running objects.
        GameWorld.Clear(folder);
        var saved = DataCache.LoadData<GameState>("game_state");
        Assert.Equal(1, saved.GameModes[GameModeType.AllFives].Statistics.Played);
        Assert.False(saved.GameModes[GameModeType.AllFives].IsSavedGame());
    }
}
