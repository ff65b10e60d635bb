/*
 * Tests for the domino AI and its difficulty rule. A whole seeded game is played for each mode and
 * difficulty pairing, and every turn must be legal. Two fixed positions check the tile and open
 * end the solver picks. A sequence of wins and losses checks how AiHelper moves the difficulty
 * level and its tracker. Tiles are written as two-digit numbers: 64 is the 6-4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using Xunit;
using static Domino.Tests.RulesHelpers;

namespace Domino.Tests
{
    public class AiTests
    {
        /// <summary>
        /// Block and Draw are paired with every level except Easy. AllFives is paired with every
        /// level.
        /// </summary>
        public static IEnumerable<object[]> ModesAndLevels() =>
            from mode in new[] { "Block", "Draw", "AllFives" }
            from level in Enum.GetValues<AiDifficultyLevel>()
            where mode == "AllFives" || level != AiDifficultyLevel.Easy
            select new object[] { mode, level };

        /// <summary>AiTurn checks every choice against the playable tiles and open ends.</summary>
        [Theory]
        [MemberData(nameof(ModesAndLevels))]
        public void Solver_PlaysALegalTileEveryTurnOfAGame(string mode, AiDifficultyLevel level)
        {
            Func<IGameLogicHandler, GameMode> make = mode switch
            {
                "Block" => x => new GameModeBlock(x),
                "Draw" => x => new GameModeDraw(x),
                _ => x => new GameModeAllFives(x),
            };
            var h = Start(make, 100, 4, seed: 2, spinner: mode == "AllFives");

            // A boneyard is used in every mode except Block.
            h.Mode.PlayGame(boneyard: mode != "Block", level);

            // Exactly one end is a game end, it comes last, and the winning team has reached the
            // 100 passed to Start.
            var end = Assert.Single(h.Ends, e => e.IsGame);
            Assert.Same(end, h.Ends.Last());
            Assert.True((end.Team == 0 ? end.Score0 : end.Score1) >= 100);
        }

        /// <summary>
        /// Board 6-4 (worth 10, scored by the opener); the hand holds 6-1, which makes 1 + 4 = 5,
        /// before 4-4, which makes 6 + 8 = 14 and scores nothing.
        /// </summary>
        [Theory]
        [InlineData(AiDifficultyLevel.Normal)]
        [InlineData(AiDifficultyLevel.Hard)]
        public void AllFivesSolver_TakesTheScoringPlay(AiDifficultyLevel level)
        {
            var m = (GameModeAllFives)Start(x => new GameModeAllFives(x), 100, 2, seed: 1, spinner: true).Mode;
            // The starting player is the one who opens with 6-4. In this two-player game 1 - s is
            // the other player, who decides next.
            int s = m.CurrenPlayerIndex;
            m.Give(s, 64, 23);
            m.Give(1 - s, 61, 44);
            m.PlayTurn(null, m.T(64));

            var decision = new AiSolver(m, m.GetCurrentPlayer(), level).Decide();

            Assert.Same(m.T(61), decision.Tile);
            // Playing on the 6 leaves ends 1 and 4, which sum to 5.
            Assert.Equal(6, decision.Tail.Value);
            Assert.Equal(5, m.PredictScoreIfPutTileDividedBy5(decision.Tail, decision.Tile));
        }

        /// <summary>
        /// Board 6-4; 6-5 on the 6 (worth 11) leaves one follow-up play (4-1 on the 4), 4-1 on the
        /// 4 leaves two (6-5 on the 6, 1-2 on the 1), and more follow-ups beat a higher tile.
        /// </summary>
        [Fact]
        public void HardBlockSolver_PrefersMoreFollowUpPlaysOverAHigherTile()
        {
            var m = Start(x => new GameModeBlock(x), 100, 2, seed: 1).Mode;
            int s = m.CurrenPlayerIndex;
            m.Give(s, 64, 33);
            m.Give(1 - s, 65, 41, 12);
            m.PlayTurn(null, m.T(64));

            var decision = new AiSolver(m, m.GetCurrentPlayer(), AiDifficultyLevel.Hard).Decide();

            Assert.Same(m.T(41), decision.Tile);
            // The 4-1 is chosen on the 4 end over the higher 6-5 on the 6.
            Assert.Equal(4, decision.Tail.Value);
        }

        [Fact]
        public void AiHelper_TwoWinsRaiseTwoLossesLowerWithinEasyToHard()
        {
            var state = new GameStateAi { DifficultyLevel = AiDifficultyLevel.Easy };
            // Each step gives the outcome and the expected level and tracker after it. A win from
            // tracker 1 raises the level and resets the tracker to 0, but at Hard the tracker
            // stays at 1. A loss from -1 lowers the level and resets the tracker, but at Easy it
            // stays at -1. Otherwise each result moves the tracker by one.
            var steps = new (bool win, AiDifficultyLevel level, int tracker)[]
            {
                (true, AiDifficultyLevel.Easy, 1), (false, AiDifficultyLevel.Easy, 0), (true, AiDifficultyLevel.Easy, 1),
                (true, AiDifficultyLevel.Normal, 0), (true, AiDifficultyLevel.Normal, 1), (true, AiDifficultyLevel.Hard, 0),
                (true, AiDifficultyLevel.Hard, 1), (true, AiDifficultyLevel.Hard, 1), (false, AiDifficultyLevel.Hard, 0),
                (false, AiDifficultyLevel.Hard, -1), (false, AiDifficultyLevel.Normal, 0), (false, AiDifficultyLevel.Normal, -1),
                (false, AiDifficultyLevel.Easy, 0), (false, AiDifficultyLevel.Easy, -1), (false, AiDifficultyLevel.Easy, -1),
            };
            foreach (var step in steps)
            {
                AiHelper.UpdateAiDifficultyLevel(state, step.win);
                Assert.Equal((step.level, step.tracker), (state.DifficultyLevel, state.WinLoseTracker));
            }
        }
    }
}
