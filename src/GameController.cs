/*
 * Connects the domino rules engine to the scene. It creates or restores the GameMode, registers
 * itself as the mode's handler, and turns each logic callback into view and actor updates plus
 * events through GameEventsDispatcher. Start chooses between restoring a saved game and starting a
 * new one. At match start it clears the tile view and actor registries and refills them from the
 * mode; it saves again then and after every tile put on the board. At game end it clears the save,
 * records statistics and adjusts the AI difficulty.
 */
using DominoLogic;
using System.Collections.Generic;
using UnityEngine;

public class GameController : SingletonMonoBehaviour<GameController>, IGameLogicHandler
{
    public GameMode Mode { get; private set; }

    /// <summary>
    /// Set when a turn scores and passed to the next actor's OnStartTurn, then cleared; match
    /// start, match finish and game finish also clear it, so a score never carries across.
    /// </summary>
    private bool TurnScoreOnPrevTurn { get; set; }

    void Start()
    {
        if (SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().IsSavedGame())
        {
            LoadGame();
        }
        else
        {
            StartGame();
        }
    }

    public void LoadGame()
    {
        GameMode mode = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().Mode;
        if (mode == null)
        {
            throw new System.Exception("There is no saved game to load it!");
        }

        Mode = mode;
        Mode.SetHandler(this);
        // A saved match in progress is rebuilt the same way OnMatchStart does it, but emits
        // IMatchLoad instead and resumes the current player's turn without the scored flag.
        // Otherwise a fresh match starts on the loaded mode.
        if (Mode.IsMatchInProgress)
        {
            // Cleared first so entries from an earlier match are not kept alongside the restored
            // ones.
            SingletonMonoBehaviour<TileViewRegistry>.Instance.Clear();
            SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Clear();
            SingletonMonoBehaviour<ActorControllerRegistry>.Instance.SetSeatsOrder(GetSeatsOrderByPlayerNumber(Mode.Players.Count));

            foreach (Tile tile in Mode.Set)
            {
                SingletonMonoBehaviour<TileViewRegistry>.Instance.Add(tile);
            }
            foreach (Player player in Mode.Players)
            {
                SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Add(player);
            }
            
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IMatchLoad>(i => i.OnMatchLoad());
            
            ActorController currentActor = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Get(Mode.GetCurrentPlayer());
            currentActor.OnStartTurn(false);
        }
        else
        {
            StartMatch();
        }
    }

    public void StartGame()
    {
        GameStateMode modeState = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState();
        GameModeType modeType = SingletonMonoBehaviour<GameData>.Instance.State.CurrentModeType;
        int goalScore = modeState.GoalScore;
        int numberOfPlayers = modeState.NumberOfPlayers;

        // Unknown mode types fall back to Block.
        switch (modeType)
        {
            case GameModeType.Block: Mode = new GameModeBlock(this); break;
            case GameModeType.Draw: Mode = new GameModeDraw(this); break;
            case GameModeType.AllFives: Mode = new GameModeAllFives(this); break;
            default: Mode = new GameModeBlock(this); break;
        }
        GameModeConfig gameModeConfig = SingletonMonoBehaviour<GameData>.Instance.Config.GetGameMode(modeType);
        // Rule settings are copied from the config and the previous save is dropped, both before
        // StartGameMode runs.
        Mode.DrawTilesFor2Players = gameModeConfig.DrawTilesFor2Players;
        Mode.DrawTilesForMoreThan2Players = gameModeConfig.DrawTilesForMoreThan2Players;
        Mode.IsSpinner = gameModeConfig.IsSpinner;
        SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().ClearSavedGame();
        Mode.StartGameMode(goalScore, numberOfPlayers);
    }

    public void StartMatch()
    {
        Mode.StartMatch();
    }

    public TileConnector GetClosestBranchTailFor(Vector3 position, Tile tile)
    {
        TileConnector closest = null;
        // minDist is only read after closest is set, so its starting value does not matter.
        float minDist = 0;

        foreach (Branch branch in Mode.Board.Branches)
        {
            // Only branches whose tail value matches either end of the tile count. Distance is
            // measured in 2D from the tail tile's view, and on equal distance the earlier branch
            // wins. Null means no branch fits.
            if (tile.HasConnectorWithValue(branch.Tail.Value))
            {
                Tile connectTile = branch.Tail.Parent;
                TileView connectTileView = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(connectTile);
                float dist = Vector2.Distance(connectTileView.transform.position, position);
                if (closest == null || dist < minDist)
                {
                    closest = branch.Tail;
                    minDist = dist;
                }
            }
        }

        return closest;
    }

    void IGameLogicHandler.OnMatchStart()
    {
        TurnScoreOnPrevTurn = false;

        SingletonMonoBehaviour<TileViewRegistry>.Instance.Clear();
        SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Clear();
        SingletonMonoBehaviour<ActorControllerRegistry>.Instance.SetSeatsOrder(GetSeatsOrderByPlayerNumber(Mode.Players.Count));

        foreach (Tile tile in Mode.Set)
        {
            SingletonMonoBehaviour<TileViewRegistry>.Instance.Add(tile);
        }
        foreach (Player player in Mode.Players)
        {
            SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Add(player);
        }

        SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().KeepSavingGame(Mode);
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IMatchStart>(i => i.OnMatchStart());
    }

    void IGameLogicHandler.OnMatchFinish(int betterTeam)
    {
        TurnScoreOnPrevTurn = false;

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IMatchFinished>(i => i.OnMatchFinished(betterTeam));
    }

    void IGameLogicHandler.OnGameFinish(int winningTeam, GameFinishedReason reason)
    {
        TurnScoreOnPrevTurn = false;

        SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().ClearSavedGame();
        // Statistics and difficulty use the same test: the local player's team equals winningTeam.
        UpdateModeStatistics(winningTeam);
        
        UpdateAiDifficultyLevel(winningTeam);

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IGameFinished>(i => i.OnGameFinished(winningTeam, reason));
    }

    void IGameLogicHandler.OnTakeTileFromHand(Player player, Tile tile)
    {
        ActorController actor = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Get(player);
        actor.OnTakeTileFromHand(tile);
    }

    void IGameLogicHandler.OnTakeTileFromBoneyard(Player player, Tile tile)
    {
        ActorController actor = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Get(player);
        actor.OnTakeTileFromBoneyard(tile);
    }

    void IGameLogicHandler.OnPutTileOnBoard(Tile tile)
    {
        SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().KeepSavingGame(Mode);
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IPutTileOnBoard>(i => i.OnPutTileOnBoard(tile));
    }

    void IGameLogicHandler.OnTileBecomesSpinner(Tile tile)
    {
        TileView tileView = SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(tile);
        tileView.MakeSpinner();
    }

    void IGameLogicHandler.OnNextTurn(Player prevPlayer, Player nextPlayer)
    {
        ActorController prevActor = null;
        ActorController nextActor = null;

        // prevPlayer is null when there is no previous turn; listeners then receive a null
        // prevActor.
        if (prevPlayer != null)
        {
            prevActor = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Get(prevPlayer);
            prevActor.OnFinishTurn();
        }
        nextActor = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Get(nextPlayer);
        // The flag is read before it is reset, so only the turn right after a scoring turn sees
        // true.
        nextActor.OnStartTurn(TurnScoreOnPrevTurn);
        TurnScoreOnPrevTurn = false;

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<INextTurn>(i => i.OnNextTurn(prevActor, nextActor));
    }

    void IGameLogicHandler.OnTurnScore(int team, IEnumerable<Tile> contributedTiles, int score)
    {
        TurnScoreOnPrevTurn = true;

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<ITurnScore>(i => i.OnTurnScore(team, contributedTiles, score));

        // Listeners hear of the score first; then each contributing tile view is told whether the
        // local player's team scored.
        bool mineTeamMakesScore = GetMyTeam() == team;
        foreach (Tile tile in contributedTiles)
        {
            SingletonMonoBehaviour<TileViewRegistry>.Instance.Get(tile).OnScoring(mineTeamMakesScore);
        }
    }

    private void UpdateModeStatistics(int winningTeam)
    {
        int myTeam = GetMyTeam();
        bool isPlayerWin = myTeam == winningTeam;

        GameStateModeStatistics stats = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().Statistics;
        stats.Played += 1;
        if (isPlayerWin)
        {
            stats.Won += 1;
        }
        else
        {
            stats.Lost += 1;
        }
        // Keeps the larger of the stored record and the local team's current score in the mode.
        stats.HighestScore = Mathf.Max(stats.HighestScore, Mode.GetTeamScore(myTeam));
    }

    private void UpdateAiDifficultyLevel(int winningTeam)
    {
        int myTeam = GetMyTeam();
        bool isPlayerWin = myTeam == winningTeam;

        AiHelper.UpdateAiDifficultyLevel(SingletonMonoBehaviour<GameData>.Instance.State.Ai, isPlayerWin);
    }

    private int GetMyTeam()
    {
        // The local team is read from the registry's MyPlayer, so the actors for this match must
        // already be registered.
        return SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;
    }

    private ActorSeatType[] GetSeatsOrderByPlayerNumber(int numberOfPlayers)
    {
        // Exactly two players get the bottom and top seats; any other count gets all four, in the
        // order bottom, left, top, right.
        if (numberOfPlayers == 2)
        {
            return new ActorSeatType[] { ActorSeatType.Bottom, ActorSeatType.Top };
        }
        return new ActorSeatType[] { ActorSeatType.Bottom, ActorSeatType.Left, ActorSeatType.Top, ActorSeatType.Right };
    }
}
