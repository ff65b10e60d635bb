using System;
using System.IO;
using System.Linq;
using DominoLogic;
using Host;
using UnityEngine;

/// <summary>
/// Builds the game's objects as the host's scenes do, over a fresh data folder, and plays the
/// human seat as the table input and the boneyard panel do.
/// </summary>
public class GameWorld : MonoBehaviour, IActorOpenBoneyard, IActorCloseBoneyard, IMatchFinished, IGameFinished
{
    public bool BoneyardOpen;
    public int MatchesFinished;
    public int BoneyardDraws;
    public int? GameWinner;

    /// <summary>An empty engine over the given data folder, else a new one; returns the folder.</summary>
    public static string Clear(string dataFolder = null)
    {
        Engine.Reset();
        if (dataFolder == null)
        {
            dataFolder = Path.Combine(Path.GetTempPath(), "domino-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder);
        return dataFolder;
    }

    /// <summary>A new world: empty engine, the data folder, and the objects the scenes share.</summary>
    public static string Start(int seed, string dataFolder = null)
    {
        dataFolder = Clear(dataFolder);
        UnityEngine.Random.InitState(seed);
        Scenes.CreatePersistentObjects();
        return dataFolder;
    }

    /// <summary>The Game scene with a watcher; GameController starts or resumes on the next frame.</summary>
    public static GameWorld StartGame(GameModeType mode)
    {
        GameData.Instance.State.CurrentModeType = mode;
        Scenes.BuildGame();
        var world = Watch();
        Engine.Frame();
        return world;
    }

    /// <summary>A watcher of the game's events in the current scene.</summary>
    public static GameWorld Watch()
    {
        var world = new GameObject("GameWorld").AddComponent<GameWorld>();
        GameEventsDispatcher.Instance.Subscribe(world);
        return world;
    }

    void IActorOpenBoneyard.OnActorOpenBoneyard(ActorController actor) { BoneyardOpen = actor is PlayerController; }
    void IActorCloseBoneyard.OnActorCloseBoneyard(ActorController actor) { BoneyardOpen = false; }
    void IMatchFinished.OnMatchFinished(int betterTeam) { MatchesFinished++; }
    void IGameFinished.OnGameFinished(int winningTeam, GameFinishedReason reason) { GameWinner = winningTeam; }

    /// <summary>One human action if one is due: a boneyard draw or a play on the closest tail.</summary>
    public void Act()
    {
        var mode = GameController.Instance.Mode;
        var me = ActorControllerRegistry.Instance.MyPlayer;
        if (mode == null || !mode.IsMatchInProgress || me == null || !me.IsMyTurn() || mode.IsTurnInProgress) return;
        if (BoneyardOpen && me.ActiveTilesInHand.Count == 0 && mode.Boneyard.Count > 0)
        {
            mode.TakeTileFromBoneyard(mode.Boneyard[0]);
            BoneyardDraws++;
        }
        else if (me.ActiveTilesInHand.Count > 0 && !BoneyardOpen)
        {
            var tile = me.ActiveTilesInHand[0];
            me.SelectTile(tile);
            me.PlayTurn(GameController.Instance.GetClosestBranchTailFor(Vector3.zero, tile), tile);
        }
    }

    /// <summary>Runs frames with the human acting until the condition holds; fails after maxFrames.</summary>
    public void RunUntil(Func<bool> condition, int maxFrames = 200000)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Act();
            Engine.Frame();
        }
        if (!condition()) throw new Exception("The game did not get there in " + maxFrames + " frames");
    }

    /// <summary>Plays to the end of the game, starting each next match as the result screen does.</summary>
    public void PlayToEnd()
    {
        int started = 0;
        RunUntil(() =>
        {
            if (GameWinner == null && MatchesFinished > started)
            {
                started = MatchesFinished;
                GameController.Instance.StartMatch();
            }
            return GameWinner != null;
        });
    }
}
