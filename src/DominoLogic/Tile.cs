/*
 * Models one domino as two connectors carrying its face values; there become four when the tile is
 * made a spinner. Board code links tiles through these connectors. Lookups by index or by value
 * let scoring and matching find the end that pairs with a given number.
 */
using System;
using System.Linq;
using RewardedVideo;
namespace DominoLogic {
    public class Tile : IRewardable {
        public const int MinDots = 0;
        public const int MaxDots = 6;

        public TileConnector[] Connectors { get; private set; }

        /// <summary>
        /// Set once from the face values: a [4|4] tile is a double and its FullValue is 8.
        /// </summary>
        public bool IsDouble { get; private set; }
        public bool IsSpinner { get; private set; }
        public int FullValue { get; private set; }
        public bool IsCentric { get; set; }

        public bool IsOnTable { get; set; }

        public Tile(int faceValue1, int faceValue2) {
            IsDouble = faceValue1 == faceValue2;

            IsSpinner = false;

            IsOnTable = false;

            FullValue = faceValue1 + faceValue2;
            Connectors = new TileConnector[] {
                new TileConnector(this, TileConnectorType.Left, faceValue1),
                new TileConnector(this, TileConnectorType.Right, faceValue2)
            };
        }

        /// <summary>
        /// Keeps the left and right connectors and adds top and bottom connectors that carry the
        /// left value. The array itself is replaced, so code that already holds the old array keeps
        /// seeing only two entries.
        /// </summary>
        public void MakeSpinner() {
            IsSpinner = true;
            IsCentric = true;
            Connectors = new TileConnector[] {
                Connectors[0],
                Connectors[1],
                new TileConnector(this, TileConnectorType.Top, Connectors[0].Value),
                new TileConnector(this, TileConnectorType.Bottom, Connectors[0].Value)
            };
        }

        public void ConnectTile(int connectorIndex, TileConnector connectingTileConnector) {
            Connectors[connectorIndex].Connect(connectingTileConnector);
        }

        /// <summary>
        /// The index goes straight into Connectors, so Top and Bottom exist only after MakeSpinner.
        /// </summary>
        public TileConnector GetConnector(int connectorIndex) {
            return Connectors[connectorIndex];
        }

        public TileConnector GetOppositeConnector(int connectorIndex) {
            return GetConnector(GetOppositeConnectorIndex(connectorIndex));
        }

        /// <summary>
        /// Returns null when no connector has the value. On a double, the left connector is found
        /// first.
        /// </summary>
        public TileConnector GetConnectorWithValue(int value) {
            return Connectors.FirstOrDefault(i => i.Value == value);
        }

        public bool HasConnectorWithValue(int value) {
            return Connectors.Any(i => i.Value == value);
        }

        private int GetOppositeConnectorIndex(int connectorIndex) {
            switch (connectorIndex) {
                case TileConnectorType.Left:
                    return TileConnectorType.Right;
                case TileConnectorType.Right:
                    return TileConnectorType.Left;
                case TileConnectorType.Top:
                    return TileConnectorType.Bottom;
                case TileConnectorType.Bottom:
                    return TileConnectorType.Top;
                default: throw new ArgumentException("Invalid connector index " + connectorIndex);
            }
        }

        /// <summary>
        /// Prints only the left and right values, for example Tile [3, 5], even for a spinner.
        /// </summary>
        public override string ToString() {
            return string.Format("Tile [{0}, {1}]", GetConnector(TileConnectorType.Left).Value, GetConnector(TileConnectorType.Right).Value);
        }
    }
}
