/*
 * Tests the domino rules by driving the GameMode subclasses directly, with RecordingHandler in
 * place of the game controller and helpers that play AI turns. Deals depend on the global
 * UnityEngine.Random state seeded by Start, which is why test parallelization is disabled for the
 * assembly. Some tests hand-deal tiles with Give and trace the scores turn by turn.
 */
using System;
using System.Linq;
using DominoLogic;
using Xunit;
using static Domino.Tests.RulesHelpers;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Domino.Tests
{
    public class RulesTests
    {
        [Fact]
        public void BlockGame_PlaysToGoal_WithPassesAndBlockedMatches()
        {
            // Block mode, goal 50, two players; with seed 1 the game has passes and at least one
            // match that ends blocked rather than on an empty hand.
            var h = Start(x => new GameModeBlock(x), 50, 2, seed: 1);

            int passes = h.Mode.PlayGame(boneyard: false);

            Assert.True(passes > 0);
            Assert.Contains(h.Ends, e => !e.HandEmptied);
            AssertEndsScoredByLighterHands(h, 50, boneyard: false);
        }

        [Fact]
        public void DrawGame_DrawsFromBoneyardUntilATileFits()
        {
            // Four players in Draw mode; at least one tile has to be drawn during the game.
            var h = Start(x => new GameModeDraw(x), 50, 4, seed: 1);

            h.Mode.PlayGame(boneyard: true);

            Assert.NotEmpty(h.Drawn);
            AssertEndsScoredByLighterHands(h, 50, boneyard: true);
        }

        [Fact]
        public void AllFives_ScoresOpenEndsWithSpinner_AndEndsOnGoal()
        {
            // T reads 0 as 0-0, so the current seat holds 5-5, 5-4 and 0-0 and the other seat
            // holds 1-5 and 2-3. Scores of 10 and then 5 reach the goal of 15.
            var h = Start(x => new GameModeAllFives(x), 15, 2, seed: 1, spinner: true);
            var m = (GameModeAllFives)h.Mode;
            int s = m.CurrenPlayerIndex;
            m.Give(s, 55, 54, 0);
            m.Give(1 - s, 15, 23);

            void Play(TileConnector tail, int tile, int predicted)
            {
                Assert.Equal(predicted, m.PredictScoreIfPutTileDividedBy5(tail, m.T(tile)));
                m.PlayTurn(tail, m.T(tile));
            }

            Play(null, 55, 10);                          // spinner alone: 5 + 5
            Play(m.Board.Branches[0].Tail, 15, 0);       // 1 + spinner 10 = 11, no score
            Assert.Equal(2, m.Board.Branches.Count);     // the spinner's sides open once both ends are covered
            Play(m.Board.Branches[1].Tail, 54, 5);       // 1 + 4; the spinner's free sides count nothing

            Assert.Equal(new[] { m.T(55) }, h.Spinners);
            Assert.Equal(4, m.Board.Branches.Count);
            // The other seat's turn scores 0 and is not reported, so only the current seat's two
            // scores appear.
            Assert.Equal(new[] { (s, 10), (s, 5) }, h.Scores.Select(x => (x.Team, x.Score)));
            // The second score reports the two tiles on the open ends, 1-5 and 5-4.
            Assert.Equal(new[] { m.T(15), m.T(54) }, h.Scores[1].Tiles.OrderBy(t => t.FullValue));
            var end = Assert.Single(h.Ends);
            Assert.Equal((s, true, GameFinishedReason.ScoreGoalReached), (end.Team, end.IsGame, end.Reason));
            Assert.False(m.IsGameInPorgress);
            // The game ends on the goal with 0-0 still in the current seat's hand.
            Assert.Single(m.Players[s].Hand);
        }

        [Theory]
        [InlineData(4, 1)]              // doubles dealt: the highest double opens
        [InlineData(2, 711)]            // no double dealt: the highest tile opens
        public void FirstTurn_HighestDoubleElseHighestTileOpens(int players, int seed)
        {
            var m = Start(x => new GameModeBlock(x), 50, players, seed).Mode;
            // Adding 100 to a double makes any double rank above any other tile, as long as
            // FullValue stays under 100.
            var best = m.Players.SelectMany(p => p.Hand).OrderByDescending(t => (t.IsDouble ? 100 : 0) + t.FullValue).First();
            Assert.Equal(players == 4, best.IsDouble);

            Assert.True(m.GetCurrentPlayer().HasTile(best));
            // On the first turn of a game only that opening tile is playable.
            Assert.Equal(new[] { best }, m.GetPlayableTilesForTurn(m.GetCurrentPlayer()));
        }

        [Fact]
        public void PlayAndDraw_RefuseOutOfTurnTileNotInHandMidPlayAndAfterMatch()
        {
            // Draw mode with two players: seven tiles each and fourteen left in the boneyard, a
            // 28-tile set.
            var h = Start(x => new GameModeDraw(x), 150, 2, seed: 1);
            var m = h.Mode;
            var me = m.GetCurrentPlayer();
            var other = m.Players.Single(p => p != me);

            Assert.Throws<GameLogicException>(() => m.PlayTurn(null, other.Hand[0]));   // out of turn
            Assert.Throws<GameLogicException>(() => m.PlayTurn(null, m.Boneyard[0]));   // not in hand
            Assert.Same(me, m.GetCurrentPlayer());
            Assert.True(m.Board.IsBoardEmpty());
            Assert.Equal((7, 7, 14), (me.Hand.Count, other.Hand.Count, m.Boneyard.Count));

            Exception draw = null, again = null;
            // OnPut runs while PlayTurn is still placing the tile, so the draw and the second play
            // are attempted mid-play. Record.Exception catches them so the first play can finish.
            h.OnPut = t =>
            {
                draw = Record.Exception(() => m.TakeTileFromBoneyard(m.Boneyard[0]));
                again = Record.Exception(() => m.PlayTurn(null, me.Hand.First(x => x != t)));
            };
            m.PlayTurn(null, m.GetPlayableTilesForTurn(me)[0]);
            h.OnPut = null;
            Assert.IsType<GameLogicException>(draw);
            Assert.IsType<GameLogicException>(again);
            // The refused attempts changed nothing: one tile left the hand, the boneyard is
            // untouched and one tile is on the board.
            Assert.Equal((6, 14, 1), (me.Hand.Count, m.Boneyard.Count, m.Board.TilesOnBoard));

            while (m.IsMatchInProgress)
            {
                m.AiTurn(boneyard: true);
            }
            // The boneyard is not empty, so the throw below comes from the match being over.
            Assert.NotEmpty(m.Boneyard);
            Assert.Throws<GameLogicException>(() => m.TakeTileFromBoneyard(m.Boneyard[0]));   // after the match
        }

        [Fact]
        public void MatchFinish_ReportsLighterTeamIndex_AndItsPlayerOpensNextMatch()
        {
            var h = Start(x => new GameModeBlock(x), 100, 2, seed: 1);
            var m = h.Mode;
            // Seat 0 opens with its double 6-6 and keeps 0-1, worth 1; seat 1 then empties its
            // hand with 6-5, so team 1 scores 1.
            m.Give(0, 66, 1);
            m.Give(1, 65);
            while (m.IsMatchInProgress)
            {
                m.AiTurn(boneyard: false);   // seat 1 goes out with 6-5
            }

            // The winner of the previous match, seat 1, opens the next one.
            m.StartMatch();
            Assert.Equal(1, m.CurrenPlayerIndex);
            m.Give(1, 66, 45);
            m.Give(0, 2);
            Assert.Equal(2, m.GetPlayableTilesForTurn(m.Players[1]).Count);   // any tile opens a later match
            while (m.IsMatchInProgress)
            {
                m.AiTurn(boneyard: false);   // 6-6, then both pass: team 0 holds 2, team 1 holds 9
            }

            Assert.Equal(new[] { 1, 0 }, h.Ends.Select(e => e.Team));
            Assert.Equal((0, h.Ends[0].Hand0), (h.Ends[0].Hand1, h.Ends[0].Score1));
            // Team 0 holds 2 and team 1 holds 9, so team 0 is the lighter team and scores 9 - 2 =
            // 7.
            Assert.Equal((2, 9, 7), (h.Ends[1].Hand0, h.Ends[1].Hand1, h.Ends[1].Score0));
        }
    }
}
