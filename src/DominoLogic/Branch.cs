/*
 * Holds one line of tiles growing from the board, keeping the free connector at its end as Tail.
 * Each added tile is joined in both directions to the old tail and its opposite connector becomes
 * the new tail, with the IsTail flag moved along.
 */
using System;

namespace DominoLogic
{
    public class Branch
    {
        public BranchType Type { get; private set; }
        public TileConnector Tail { get; set; }

        public Branch(BranchType type, TileConnector beginConnector)
        {
            this.Type = type;
            this.Tail = beginConnector;
            this.Tail.IsTail = true;
        }

        public void AddTile(Tile tile)
        {
            // Example: tail value 4 and tile (4,6) join through the 4, and the 6 becomes the tail.
            var anotherConnector = tile.GetConnectorWithValue(Tail.Value);
            if (anotherConnector != null)
            {
                var endConnector = tile.GetOppositeConnector(anotherConnector.ConnectorIndex);
                AddTile(anotherConnector, endConnector);
            }
            else
            {
                throw new GameLogicException(string.Format("Tile doesn't have connector with equivalent value for the branch's tail ({0}, {1})", Tail.Parent, tile));
            }
        }

        public void AddTile(TileConnector beginConnector, TileConnector endConnector)
        {
            // Values must match; the exception leaves the branch unchanged.
            if (Tail.Value == beginConnector.Value)
            {
                Tail.Connect(beginConnector);
                Tail.IsTail = false;
                // Connecting both sides lets either tile reach its neighbour.
                beginConnector.Connect(Tail);
                Tail = endConnector;
                Tail.IsTail = true;
            }
            else
            {
                throw new GameLogicException(string.Format("Impossible to connect tile connectors with different values ({0}, {1})", Tail.Parent, beginConnector.Parent));
            }
        }
    }
}
