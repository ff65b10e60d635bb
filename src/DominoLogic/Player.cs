/*
 * Holds one player's team and hand. Tiles leave the hand through TakeFromHand, which notifies the
 * handler.
 */
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using FullSerializer;

namespace DominoLogic {
    public class Player {
        public int Team { get; private set; }
        public List<Tile> Hand { get; private set; }

        /// <summary>
        /// FullSerializer skips this property, so a restored player needs SetHandler before
        /// TakeFromHand is called.
        /// </summary>
        [fsIgnore]
        public IGameLogicHandler Handler { get; private set; }

        public Player(IGameLogicHandler handler, int team) {
            Team = team;
            Handler = handler;
            Hand = new List<Tile>();
        }

        public void SetHandler(IGameLogicHandler handler) {
            Handler = handler;
        }

        /// <summary>
        /// Stores the given list itself, so later changes the caller makes to that list show up in
        /// the hand.
        /// </summary>
        public void SetNewHand(List<Tile> hand) {
            Hand = hand;
        }

        public bool HasTile(Tile tile) {
            return Hand.Contains(tile);
        }

        /// <summary>
        /// Throws if the tile is not held. Otherwise it removes the tile and then tells the handler
        /// which player gave it up.
        /// </summary>
        public Tile TakeFromHand(Tile tile) {
            if (!HasTile(tile)) {
                throw new GameLogicException("Player doesn't have such tile " + tile);
            }
            Hand.Remove(tile);
            Handler.OnTakeTileFromHand(this, tile);
            return tile;
        }

        public void AddTileFromBoneyard(Tile tile) {
            Hand.Add(tile);
        }

        /// <summary>
        /// Sum of both halves of every held tile; an empty hand gives 0.
        /// </summary>
        public int GetHandValue() {
            return Hand.Sum((i) => i.FullValue);
        }
    }
}
