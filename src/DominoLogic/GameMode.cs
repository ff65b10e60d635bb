using System;
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using UnityEngine;

namespace DominoLogic {
    /// <summary>
    /// Game variation (Mode) is a base class implementing certain <see cref="GameLogic"/> (and <see cref="IGameLogicHandler"/>) <br/>
    /// behaviours. Certain game rules are implemented in GameModes deriving from this class.
    /// <para>DominoLogic.GameMode inheritors are not responsible for handling certain visualization and are <br/>
    /// using <see cref="IGameLogicHandler"/> implementer to do it for them.</para>
    /// </summary>
    public abstract class GameMode : GameLogic {

        public GameMode(IGameLogicHandler handler) : base(handler) {
            DrawTilesFor2Players = 7;
            DrawTilesForMoreThan2Players = 5;
            PassesInRow = new List<Player>();
        }

        /// <summary>
        /// How many tiles player has in hand on game start during game with 2 players. 
        /// </summary>
        public int DrawTilesFor2Players { get; set; }

        /// <summary>
        /// How many tiles player has in hand on game start during game with more than 2 players. 
        /// </summary>
        public int DrawTilesForMoreThan2Players { get; set; }

        /// <summary>
        /// Is spinner activated in a game?
        /// </summary>
        public bool IsSpinner { get; set; }

        /// <summary>
        /// Players who passed in a row
        /// </summary>
        public List<Player> PassesInRow { get; private set; }

        /// <summary>
        /// Start a turn for current player.
        /// </summary>
        /// <param name="goalScores">Max score goal</param>
        /// <param name="numberOfPlayers">Number of players</param>
        public void StartGameMode(int goalScores, int numberOfPlayers) {
			int startingTilesOnHand = GetNumberOfTilePerPlayer(numberOfPlayers);
            CreateGame(goalScores, numberOfPlayers, startingTilesOnHand, IsSpinner);
        }

        /// <summary>
        /// Current player pass a turn.
        /// </summary>
        public void PassTurn() {
            // Once every player has passed in a row nobody can move, so the match ends as blocked
            // instead of advancing the turn.
            PassesInRow.Add(GetCurrentPlayer());
            if (PassesInRow.Count == Players.Count) {
                MetMatchWinningCondition();
                return;
            }
            FinishTurn();
        }

        /// <summary>
        /// game logic runtime event. Invoke when current player put a tile.
        /// </summary>
        public override void PlayTurn(TileConnector onTileConnector, Tile putTile) {
            // A played tile breaks the pass streak; clearing it first keeps only consecutive
            // passes counting toward a blocked match.
            PassesInRow.Clear();
            base.PlayTurn(onTileConnector, putTile);
            CalculateScoreOnPlayTurn();
            // The per-turn score is added before this check, so a variant can end the whole game
            // on a play before the empty-hand rule is tested.
            if(MetGameWinningCondition()) {
                return;
            }

            // GetCurrentPlayer still refers to the player who just played here, because FinishTurn
            // has not been called yet.
            if (GetCurrentPlayer().Hand.Count == 0) {
                MetMatchWinningCondition();
            } else {
				FinishTurn();
			}
        }

        protected virtual bool MetGameWinningCondition() {
            return false;
        }

        protected override int GetFirstPlayerInMatch() {
            // On the first match the highest double starts; with no doubles in any hand, the
            // player holding the highest-value tile starts. Ties go to the lower player index
            // because the comparisons are strict.
            if (IsFirstTurnOnGame) {
                int maxValueBlockDomino = -1;
                int playerWithBlockDomino = -1;
                int maxFullValue = -1;
                int playerWithMaxFullValue = -1;

                for (int playerIndex = 0; playerIndex < Players.Count; playerIndex++) {
                    Player player = Players[playerIndex];
                    foreach (Tile tileOnHand in player.Hand) {
                        if (tileOnHand.IsDouble && tileOnHand.FullValue > maxValueBlockDomino) {
                            maxValueBlockDomino = tileOnHand.FullValue;
                            playerWithBlockDomino = playerIndex;
                        }

                        if (tileOnHand.FullValue > maxFullValue) {
                            maxFullValue = tileOnHand.FullValue;
                            playerWithMaxFullValue = playerIndex;
                        }
                    }
                }

                if (playerWithBlockDomino != -1) {
                    return playerWithBlockDomino;
                }
                return playerWithMaxFullValue;
            } else {
                // Later matches are opened by the previous match winner, so a negative value means
                // no winner was recorded.
                if (WinnerFromLastMatch < 0) {
                    throw new GameLogicException("Starting Player not valid!");
                }
                return WinnerFromLastMatch;

            }
        }

        protected virtual void CalculateScoreOnPlayTurn() { }

        protected virtual void CalculateScoreOnMatchFinish() {
            int team0Score = GetTeamHandsValue(Team.Team0);
            int team1Score = GetTeamHandsValue(Team.Team1);

            // The team with the lighter hands scores the difference. For example, team 0 holding 4
            // and team 1 holding 11 gives team 0 7 points; equal hands score nothing.
            int total = team1Score - team0Score;
            if (total > 0) {
                AddScore(Team.Team0, total);
            } else if (total < 0) {
                AddScore(Team.Team1, total * -1);
            }
        }

        protected void MetMatchWinningCondition() {
            CalculateScoreOnMatchFinish();

            if (CheckGameWinningConditionForTeam(Team.Team0)) {
                FinishGame(Team.Team0, GameFinishedReason.EmptyHand);
            } else if (CheckGameWinningConditionForTeam(Team.Team1)) {
                FinishGame(Team.Team1, GameFinishedReason.EmptyHand);
            } else {
                // FinishMatch receives the team with the lighter hands; on a tie, team 0.
                int team0Score = GetTeamHandsValue(Team.Team0);
                int team1Score = GetTeamHandsValue(Team.Team1);
                if (team0Score > team1Score) {
                    FinishMatch(Team.Team1);
                } else if (team1Score > team0Score) {
                    FinishMatch(Team.Team0);
                } else {
                    FinishMatch(Team.Team0);
                }

            }
        }

        protected bool CheckGameWinningConditionForTeam(int team) {
            return GetTeamScore(team) >= GoalScores;
        }

        private int GetNumberOfTilePerPlayer(int numberOfPlayers) {
            if (numberOfPlayers == 2) {
                return DrawTilesFor2Players;
            }
            return DrawTilesForMoreThan2Players;
        }
    }
}
