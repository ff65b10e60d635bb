/*
 * Decides whether a rewarded video can give the current player a tile that fits the board, and
 * delivers that tile. A fitting tile is looked for first in the boneyard and then in the other
 * players' hands. A tile found in a hand is first swapped into the boneyard, so delivery always
 * goes through GameMode.TakeTileFromBoneyard. Each method reads the live game from the
 * GameController singleton, so results reflect the state at the time of the call.
 */
using System;
using System.Collections.Generic;
using DominoLogic;
using System.Linq;
using UnityEngine;
using RewardedVideo;

namespace RewardedVideo {
    public class RewardedVideoLogic {

        public RewardedVideoLogic() {

        }

        /// <summary>
        /// Requires four things: the feature is enabled, a fitting tile exists somewhere, the mode
        /// is not Block, and a video is available. When the feature is disabled, the method returns
        /// before any search.
        /// </summary>
        public bool CanReward() {

            if (!SingletonMonoBehaviour<QuaneRioDominoRewardedVideo>.Instance.IsEnabled) {
                return false;
            }

            GameMode gameMode = GetGameMode();
            Tile boneyardMatch = FindBoneyardMatch();
            Tile opponentsMatch = FindOpponentsHandMatch();
            bool isBlockMode = gameMode is GameModeBlock;
            bool isBoneyardMatch = boneyardMatch != null;
            bool isOpponentsMatch = opponentsMatch != null;
            bool isVideoAvailable = SingletonMonoBehaviour<QuaneRioDominoRewardedVideo>.Instance.IsVideoAvailable();
            return (isBoneyardMatch || isOpponentsMatch) && !isBlockMode && isVideoAvailable;
        }

        /// <summary>
        /// Prefers a boneyard tile. Only when none fits is an opponent's tile swapped into the
        /// boneyard, so the boneyard draw below works either way. After logging an error, returns
        /// null when nothing fits.
        /// </summary>
        public Tile GiveMatchTileToUser() {
            GameMode gameMode = GetGameMode();
            Tile matchTile = FindBoneyardMatch();
            if (matchTile == null) {
                matchTile = SwapAndReturnTile();
            }

            if (matchTile == null) {
                Debug.LogError("Something went wrong, couldn't find a tile to match with tiles on the Board.");
            } else {
                gameMode.TakeTileFromBoneyard(matchTile, true);
            }

            return matchTile;
        }


        /// <summary>
        /// Searching for a Tile on the Boneyard which is Matching with connectors of the Tiles on the Board.
        /// </summary>
        /// <returns>null - When Board has no Tiles<br/>Tile - found by searching</returns>
        private Tile FindBoneyardMatch() {
            // An empty board gives no boneyard match, so the swap path is tried next.
            GameMode gameMode = GetGameMode();
            if (gameMode.Board.IsBoardEmpty()) {
                return null;
            }
            return GetMatchInSet(gameMode.Boneyard);
        }

        /// <summary>
        /// Swap Tile from opponents hand with a Tile from Boneyard.
        /// </summary>
        /// <returns>Peeked Tile</returns>
        public Tile SwapAndReturnTile() {
            // Non-null only when the boneyard has tiles, which guarantees that Boneyard[0] below
            // exists.
            Tile opponentsMatch = FindOpponentsHandMatch();
            if (opponentsMatch != null) {
                GameMode gameMode = GetGameMode();

                // The tile's owner is found by searching each hand.
                Player opponent = gameMode.Players.Find(pl => pl.Hand.Contains(opponentsMatch));
                Tile tileFromBoneyard = gameMode.Boneyard[0];

                // The opponent gets the first boneyard tile and the matched tile goes to the end
                // of the boneyard, so the hand size and boneyard size stay the same.
                opponent.Hand.Remove(opponentsMatch);
                opponent.Hand.Add(tileFromBoneyard);

                gameMode.Boneyard.Remove(tileFromBoneyard);
                gameMode.Boneyard.Add(opponentsMatch);

                // Notifies listeners of the exchange after both collections are updated.
                OnSwapTileWithBoneyard(opponent, opponentsMatch, tileFromBoneyard);
            }

            return opponentsMatch;
        }

        /// <summary>
        /// Search among opponents hand, that we can play with any of tiles on hand.
        /// </summary>
        /// <returns>Valid tile</returns>
        private Tile FindOpponentsHandMatch() {
            // Returns null when the boneyard is empty, because a swap needs a boneyard tile to
            // give back.
            GameMode gameMode = GetGameMode();
            if (gameMode.Boneyard.Count > 0) {
                List<Tile> opponentsHand = new List<Tile>();
                foreach (var player in gameMode.Players) {
                    // Every player except the current one is searched, teammates included.
                    if (player != gameMode.GetCurrentPlayer()) {
                        opponentsHand.AddRange(player.Hand);
                    }
                }
                return opponentsHand.Count > 0 ? GetMatchInSet(opponentsHand) : null;
            }
            return null;
        }

        #region utilities

        /// <summary>
        /// Search among set of tiles to find a tile that contains connector, which value is on of Board tail.
        /// </summary>
        /// <param name="tileSet">tile set</param>
        /// <returns>match</returns>
        private Tile GetMatchInSet(List<Tile> tileSet) {
            if (tileSet.Count < 1 || tileSet == null) {
                Debug.LogError("Unable to search for a Matching Tile in a empty or null set.");
            }
            // Goes tail by tail, collecting tiles that have a connector equal to that tail's value
            // and skipping tiles already collected. With tails 3 and 5 and a set holding [3|5] and
            // [5|6], value 3 adds [3|5] and value 5 adds only [5|6].
            List<Tile> matches = new List<Tile>();
            GameMode gameMode = GetGameMode();
            List<int> tailValues = gameMode.Board.GetTailConnectorValues();
            foreach (int value in tailValues) {

                Predicate<Tile> checkForValueOnTail = tile => tile.Connectors.Any(conn => conn.Value == value && !matches.Contains(tile));
                List<Tile> myMatches = tileSet.FindAll(checkForValueOnTail);
                matches.AddRange(myMatches);
            }

            if (matches.Count == 0) {
                return null;
            }
            // The order of matches follows tail order, then set order; the fallbacks below take
            // the first element of that order.
            return GetScoreableMatchInSet(matches);
        }

        /// <summary>
        /// Search among set of tiles, which can potentialy win with more points. 
        /// </summary>
        /// <param name="matchTileSet">tile set</param>
        /// <returns>match</returns>
        private Tile GetScoreableMatchInSet(List<Tile> matchTileSet) {
            if (matchTileSet.Count < 1 || matchTileSet == null) {
                Debug.LogError("Unable to search for the Best Matching Tile in a empty or null set.");
            }
            GameMode gameMode = GetGameMode();
            // Outside All Fives, the first match is taken without scoring.
            if (!(gameMode is GameModeAllFives)) {
                return matchTileSet.First();
            }
            
            GameModeAllFives gameModeAllFives = gameMode as GameModeAllFives;
            List<TileConnector> tailConnectorsOnBoard = gameModeAllFives.Board.GetTailConnectors();
            Dictionary<Tile, int> hypotheticalScoresForEachMatch = new Dictionary<Tile, int>();
            // For each tile, every tail it can attach to is tried through
            // PredictScoreIfPutTileDividedBy5, and the best score is kept. Sums that are not
            // multiples of five count as 0.
            foreach (Tile testMatch in matchTileSet) {

                foreach (TileConnector tail in tailConnectorsOnBoard) {
                    foreach (TileConnector testConnector in testMatch.Connectors) {
                        if (tail.Value == testConnector.Value) {
                            int score = gameModeAllFives.PredictScoreIfPutTileDividedBy5(tail, testMatch);
                            if (!hypotheticalScoresForEachMatch.ContainsKey(testMatch)) {
                                hypotheticalScoresForEachMatch.Add(testMatch, score);
                            } else if (hypotheticalScoresForEachMatch[testMatch] < score) {
                                hypotheticalScoresForEachMatch[testMatch] = score;
                            }
                        }
                    }
                }
            }

            // Empty only when no connector equals any tail value; the first match is then
            // returned.
            if (hypotheticalScoresForEachMatch.Count == 0) {
                return matchTileSet.First();
            }

            // Picks the first enumerated entry with the highest score. If every prediction is 0,
            // the result is whichever tile the dictionary enumerates first.
            int maxScore = hypotheticalScoresForEachMatch.Max(score => score.Value);
            return hypotheticalScoresForEachMatch.First(match => match.Value == maxScore).Key;
        }

        private GameMode GetGameMode() {
            return SingletonMonoBehaviour<GameController>.Instance.Mode;
        }

        /// <summary>
        /// Maps the logic player to its ActorController and broadcasts the exchange to every
        /// IActorSwapWithBoneyard subscriber.
        /// </summary>
        private void OnSwapTileWithBoneyard(Player player, Tile tileFromPlayerHand, Tile tileFromBoneyard) {
            ActorController playerWhoSwap = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.Get(player);
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IActorSwapWithBoneyard>(
                i => i.OnSwapTileWithBoneyard(playerWhoSwap, tileFromPlayerHand, tileFromBoneyard)
                );
        }
        #endregion utilities

        void Log(string log, params object[] lparam) {
            log = string.Format(log, lparam);
            Debug.Log(GetType() + ": " + log);
        }
    }
}
