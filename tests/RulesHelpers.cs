using System;
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using Xunit;

namespace Domino.Tests
{
    /// <summary>A match or game end as the handler saw it, with hands and scores at that moment.</summary>
    public record End(int Team, bool IsGame, GameFinishedReason Reason, int Hand0, int Hand1, int Score0, int Score1,
        bool HandEmptied, bool Stuck, int BoneyardLeft, bool TilesKept);

    /// <summary>Stands where GameController does, only to watch the callbacks.</summary>
    public class RecordingHandler : IGameLogicHandler
    {
        public GameMode Mode;
        public readonly List<End> Ends = new List<End>();
        public readonly List<(int Team, List<Tile> Tiles, int Score)> Scores = new List<(int, List<Tile>, int)>();
        public readonly List<Tile> Drawn = new List<Tile>(), Spinners = new List<Tile>();
        public Action<Tile> OnPut;

        public void OnMatchStart() { }
        public void OnMatchFinish(int betterTeam) { Ends.Add(Snapshot(betterTeam, false, GameFinishedReason.EmptyHand)); }
        public void OnGameFinish(int winningTeam, GameFinishedReason reason) { Ends.Add(Snapshot(winningTeam, true, reason)); }
        public void OnTakeTileFromHand(Player player, Tile tile) { }
        public void OnPutTileOnBoard(Tile tile) { OnPut?.Invoke(tile); }
        public void OnTileBecomesSpinner(Tile tile) { Spinners.Add(tile); }
        public void OnNextTurn(Player prevPlayer, Player nextPlayer) { }
        public void OnTurnScore(int team, IEnumerable<Tile> tiles, int score) { Scores.Add((team, tiles.ToList(), score)); }

        public void OnTakeTileFromBoneyard(Player player, Tile tile)
        {
            Assert.Same(Mode.GetCurrentPlayer(), player);
            Assert.True(player.HasTile(tile) && !Mode.Boneyard.Contains(tile), "the drawn tile moves to the hand");
            Drawn.Add(tile);
        }

        End Snapshot(int team, bool isGame, GameFinishedReason reason)
        {
            bool stuck = Mode.Players.All(p => Mode.GetPlayableTilesForTurn(p).Count == 0);
            var tiles = Mode.Players.SelectMany(p => p.Hand).Concat(Mode.Boneyard).Concat(Mode.Set.Where(t => t.IsOnTable)).ToList();
            bool kept = tiles.Count == 28 && tiles.Distinct().Count() == 28 && Mode.Board.TilesOnBoard == Mode.Set.Count(t => t.IsOnTable);
            return new End(team, isGame, reason, Mode.GetTeamHandsValue(0), Mode.GetTeamHandsValue(1),
                Mode.GetTeamScore(0), Mode.GetTeamScore(1), Mode.Players.Any(p => p.Hand.Count == 0), stuck, Mode.Boneyard.Count, kept);
        }
    }

    public static class RulesHelpers
    {
        /// <summary>Builds a mode as GameController.StartGame does and deals the first match.</summary>
        public static RecordingHandler Start(Func<IGameLogicHandler, GameMode> make, int goal, int players, int seed,
            bool spinner = false)
        {
            UnityEngine.Random.InitState(seed);
            var handler = new RecordingHandler();
            handler.Mode = make(handler);
            handler.Mode.IsSpinner = spinner;
            handler.Mode.StartGameMode(goal, players);
            return handler;
        }

        /// <summary>The set's tile with these faces, e.g. 64 for 6-4 and 1 for 0-1.</summary>
        public static Tile T(this GameMode mode, int faces)
        {
            int a = faces / 10, b = faces % 10;
            return mode.Set.Single(t => t.GetConnector(0).Value == Math.Min(a, b) && t.GetConnector(1).Value == Math.Max(a, b));
        }

        public static void Give(this GameMode mode, int seat, params int[] tiles)
        {
            mode.Players[seat].SetNewHand(tiles.Select(mode.T).ToList());
        }

        /// <summary>
        /// One turn of the current player as AiController takes it: draw while nothing fits and the
        /// mode has a boneyard, then play the solver's choice (checked to be legal) or pass.
        /// Returns false on a pass.
        /// </summary>
        public static bool AiTurn(this GameMode mode, bool boneyard, AiDifficultyLevel level = AiDifficultyLevel.Easy)
        {
            var player = mode.GetCurrentPlayer();
            while (boneyard && mode.GetPlayableTilesForTurn(player).Count == 0 && mode.Boneyard.Count > 0)
            {
                mode.TakeTileFromBoneyard(mode.Boneyard[0]);
            }
            var playable = mode.GetPlayableTilesForTurn(player);
            if (playable.Count == 0)
            {
                mode.PassTurn();
                return false;
            }
            var decision = new AiSolver(mode, player, level).Decide();
            Assert.Contains(decision.Tile, playable);
            Assert.True(mode.Board.IsBoardEmpty() ? decision.Tail == null
                : mode.Board.GetTailConnectors().Contains(decision.Tail) && decision.Tile.HasConnectorWithValue(decision.Tail.Value),
                "the chosen tail is an open end matching the tile");
            mode.PlayTurn(decision.Tail, decision.Tile);
            return true;
        }

        /// <summary>Plays AI turns, dealing each next match as UiMatchResult does, until the game ends; returns the passes.</summary>
        public static int PlayGame(this GameMode mode, bool boneyard, AiDifficultyLevel level = AiDifficultyLevel.Easy)
        {
            int passes = 0;
            for (int step = 0; mode.IsGameInPorgress; step++)
            {
                Assert.True(step < 5000, "the game does not end");
                if (!mode.IsMatchInProgress)
                {
                    mode.StartMatch();
                }
                else if (!mode.AiTurn(boneyard, level))
                {
                    passes++;
                }
            }
            return passes;
        }

        /// <summary>
        /// Block and Draw: every end comes from an empty hand or a table where nobody can play (and,
        /// with a boneyard, nothing is left to draw); the lighter team scores the hand difference,
        /// is reported as betterTeam, and the game ends exactly when a team reaches the goal.
        /// </summary>
        public static void AssertEndsScoredByLighterHands(RecordingHandler h, int goal, bool boneyard)
        {
            var score = new int[2];
            for (int i = 0; i < h.Ends.Count; i++)
            {
                var end = h.Ends[i];
                bool last = i == h.Ends.Count - 1;
                Assert.True(end.TilesKept, "every tile is in one hand, the boneyard or on the table");
                Assert.True(end.HandEmptied || (end.Stuck && (!boneyard || end.BoneyardLeft == 0)), "match ended early");
                int lighter = end.Hand1 < end.Hand0 ? 1 : 0;
                score[lighter] += Math.Abs(end.Hand0 - end.Hand1);
                Assert.Equal((score[0], score[1]), (end.Score0, end.Score1));
                Assert.Equal(lighter, end.Team);
                Assert.Equal(last, score[lighter] >= goal);
                Assert.Equal(last, end.IsGame);
                Assert.Equal(GameFinishedReason.EmptyHand, end.Reason);
            }
        }
    }
}
