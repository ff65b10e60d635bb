/*
 * Implements All Fives scoring. After each play the open ends of the line are summed, and a
 * non-zero multiple of five is added to the current player's team. Hand totals and team totals are
 * rounded to the nearest five. The prediction methods reuse the same tail summation, so a tile can
 * be rated before it is played.
 */
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using UnityEngine;

namespace DominoLogic {
    public class GameModeAllFives : GameMode {
        /// <summary>
        /// Raw tail sum after the latest play, stored even when it did not score.
        /// </summary>
        public int LastScoreOnBoard { get; private set; }
        public GameModeAllFives(IGameLogicHandler handler) : base(handler) {

        }

        /// <summary>
        /// Returns the predicted sum only when it would score: 15 stays 15, and 9 becomes 0.
        /// </summary>
        public int PredictScoreIfPutTileDividedBy5(TileConnector onTail, Tile tileToPut) {
            int score = PredictScoreIfPutTile(onTail, tileToPut);
            if (score % 5 == 0) {
                return score;
            }
            return 0;
        }

        /// <summary>
        /// Builds the tail list the board would have after the play without changing the board. On
        /// an empty board both ends of the new tile are the tails: [2|3] predicts 5, and [5|5]
        /// predicts 10 because a double counts once at twice its value. Otherwise the tail being
        /// played on is replaced by the new tile's opposite end. For example, tails 3 and 4 with
        /// [4|6] played on the 4 become 3 and 6, giving 9.
        /// </summary>
        public int PredictScoreIfPutTile(TileConnector onTail, Tile tileToPut) {
            List<TileConnector> tails = new List<TileConnector>();
            if (Board.IsBoardEmpty()) {
                tails.Add(tileToPut.GetConnector(TileConnectorType.Left));
                tails.Add(tileToPut.GetConnector(TileConnectorType.Right));
            } else {
                tails.AddRange(Board.GetTailConnectors());
                for (var i = 0; i < tails.Count; i++) {
                    if (tails[i] == onTail) {
                        // On a double both ends match and the first connector found is used. Its
                        // opposite carries the same value, so the result is unaffected.
                        TileConnector connectionTileConnector = tileToPut.GetConnectorWithValue(onTail.Value);
                        tails[i] = tileToPut.GetOppositeConnector(connectionTileConnector.ConnectorIndex);
                    }
                }
            }
            HashSet<Tile> contributedTiles;
            return CalculateScoreForTails(tails, out contributedTiles);
        }


        protected override void CalculateScoreOnPlayTurn() {
            HashSet<Tile> contributedTiles;
            int score = CalculateScoreForTails(Board.GetTailConnectors(), out contributedTiles);
            // Zero is excluded explicitly because 0 % 5 is also 0.
            if (score != 0 && score % 5 == 0) {
                int team = GetCurrentPlayer().Team;
                AddScore(team, score);
                Handler.OnTurnScore(team, contributedTiles, score);
            }
            LastScoreOnBoard = score;
        }

        /// <summary>
        /// Checked after every play. Team 0 is tested first, so if both teams reach the goal on one
        /// play, team 0 is declared the winner.
        /// </summary>
        protected override bool MetGameWinningCondition() {
            bool met0 = CheckGameWinningConditionForTeam(Team.Team0);
            bool met1 = CheckGameWinningConditionForTeam(Team.Team1);

            if (met0) {
                FinishGame(Team.Team0, GameFinishedReason.ScoreGoalReached);
            } else if (met1) {
                FinishGame(Team.Team1, GameFinishedReason.ScoreGoalReached);
            }

            return met0 || met1;
        }

        /// <summary>
        /// The team with the lighter hand gains the difference of the rounded hand totals. For
        /// example, team 0 holding 12 (rounded to 10) and team 1 holding 23 (rounded to 25) gives
        /// team 0 fifteen points. Equal totals add nothing.
        /// </summary>
        protected override void CalculateScoreOnMatchFinish() {
            int team0Score = GetTeamHandsValue(Team.Team0);
            int team1Score = GetTeamHandsValue(Team.Team1);

            int total = team1Score - team0Score;
            if (total > 0) {
                AddScore(Team.Team0, total);
            } else if (total < 0) {
                AddScore(Team.Team1, total * -1);
            }
        }

        public override int GetTeamHandsValue(int team) {
            return RoundTo5(base.GetTeamHandsValue(team));
        }

        /// <summary>
        /// The team score is rounded too, and CheckGameWinningConditionForTeam compares this
        /// rounded value with GoalScores.
        /// </summary>
        public override int GetTeamScore(int team) {
            return RoundTo5(base.GetTeamScore(team));
        }

        /// <summary>
        /// Rounds to the nearest multiple of five: 12 gives 10 and 13 gives 15. An integer divided
        /// by five never lands exactly on a half, so the midpoint rounding mode never comes into
        /// play.
        /// </summary>
        private int RoundTo5(int score) {
            return (int)System.Math.Round(score / 5.0) * 5;
        }

        /// <summary>
        /// Sums the open end values, and contributedTiles collects each tile that was counted. A
        /// double counts once at twice its value, even when it holds two tails. A spinner counts
        /// the same way, but only through connectors indexed below Top, so its top and bottom tails
        /// add nothing. Example: tail 6 on [2|6] and tail 4 on [4|4] give 6 + 8 = 14.
        /// </summary>
        private int CalculateScoreForTails(List<TileConnector> tails, out HashSet<Tile> contributedTiles) {
            int score = 0;
            contributedTiles = new HashSet<Tile>();
            foreach (TileConnector tail in tails) {
                Tile tileContainingTail = tail.Parent;
                if (tileContainingTail.IsSpinner) {
                    if (tail.ConnectorIndex < TileConnectorType.Top && !contributedTiles.Contains(tileContainingTail)) {
                        score += tail.Value * 2;
                        contributedTiles.Add(tileContainingTail);
                    }
                } else if (tileContainingTail.IsDouble) {
                    if (!contributedTiles.Contains(tileContainingTail)) {
                        score += tail.Value * 2;
                        contributedTiles.Add(tileContainingTail);
                    }
                } else {
                    score += tail.Value;
                    contributedTiles.Add(tileContainingTail);
                }
            }
            return score;
        }
    }
}
