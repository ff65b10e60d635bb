/*
 * Represents one end of a tile: the tile that owns it, its position on that tile, its pip value,
 * and the connector it is attached to.
 */
namespace DominoLogic {
    public class TileConnector {
        public Tile Parent { get; private set; }


        public int ConnectorIndex { get; private set; } // Index of connector relative to parent Tile.
        public int Value { get; private set; }

        public TileConnector Connected { get; private set; }

        /// <summary>
        /// False from construction; board code sets it.
        /// </summary>
        public bool IsTail { get; set; }

        public TileConnector(Tile parent, int index, int value) {
            Parent = parent;
            Value = value;
            ConnectorIndex = index;
            IsTail = false;
        }

        public TileConnector GetOppositeConnector() {
            return Parent.GetOppositeConnector(ConnectorIndex);
        }

        /// <summary>
        /// Links only this side. The other connector must be linked separately for the two to refer
        /// to each other.
        /// </summary>
        public void Connect(TileConnector tileConnector) {
            Connected = tileConnector;
        }

        public void Disconnect() {
            Connected = null;
        }
    }
}
