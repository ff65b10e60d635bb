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

    [Fact]
    public void AGameStartedFromTheMenuResumesOnTheNextLaunchAndItsStatisticsAreSaved()
    {
        var folder = Sdk.Clear();
        Launch(folder, "Menu");
        GameData.Instance.State.CurrentModeType = GameModeType.Draw;
        SceneLoader.Instance.Load(SceneType.Game);
        Engine.Frame();
        var world = GameWorld.Watch();
        Engine.Frame();
        world.RunUntil(() => GameController.Instance.Mode.Board.TilesOnBoard >= 3);
        var hands = GameController.Instance.Mode.Players.Select(p => string.Join(",", p.Hand)).ToList();
        Engine.Close();

        Launch(folder, "Game");
        world = GameWorld.Watch();
        Engine.Frame();
        Assert.Equal(hands, GameController.Instance.Mode.Players.Select(p => string.Join(",", p.Hand)).ToList());
        world.PlayToEnd();
        Engine.Close();

        GameWorld.Clear(folder);
        var saved = DataCache.LoadData<GameState>("game_state");
        Assert.Equal(1, saved.GameModes[GameModeType.Draw].Statistics.Played);
        Assert.False(saved.GameModes[GameModeType.Draw].IsSavedGame());
    }
}
