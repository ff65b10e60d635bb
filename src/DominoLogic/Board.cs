/*
 * Tracks the tiles laid on the table as open branches, each remembering the connector at its
 * current free end. PutTile places a tile by tail connector, branch type or branch. The first tile
 * opens Left and Right branches and becomes the centric tile. The first double may become the
 * spinner; once the spinner has tiles on both sides, Top and Bottom branches open. Each placement
 * is counted and reported to the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DominoLogic;
using FullSerializer;

namespace DominoLogic
{
    public class Board
    {
        /// <summary>
        /// When false, no tile becomes the spinner, so Top and Bottom branches never open.
        /// </summary>
        public bool IsSpinnerAllowed { get; set; }
        public Tile Spinner { get; private set; }
        public Tile Centric { get; private set; }

        public List<Branch> Branches { get; private set; }
        public int TilesOnBoard { get; private set; }

        /// <summary>
        /// Left out of serialization, so after loading a board SetHandler must be called before
        /// placing tiles.
        /// </summary>
        [fsIgnore]
        public IGameLogicHandler Handler { get; private set; }

        public Board(IGameLogicHandler handler)
        {
            this.Handler = handler;

            TilesOnBoard = 0;
            Spinner = null;
            Centric = null;
            IsSpinnerAllowed = false;
            Branches = new List<Branch>();
        }

        public void SetHandler(IGameLogicHandler handler)
        {
            this.Handler = handler;
        }

        /// <summary>
        /// A null connector leaves the branch null, which only works on an empty board; otherwise
        /// PutTile throws.
        /// </summary>
        public void PutTile(TileConnector onTileConnector, Tile putTile)
        {
            Branch onBranch = null;
            if (onTileConnector != null)
            {
                onBranch = FindBranch(onTileConnector);
            }

            PutTile(onBranch, putTile);
        }

        public void PutTile(BranchType onBranchType, Tile putTile)
        {
            var onBranch = FindBranch(onBranchType);
            PutTile(onBranch, putTile);
        }

        public void PutTile(Branch onBranch, Tile putTile)
        {
            // Emptiness is judged by branch count, so the first tile opens both ends from its own
            // Left and Right connectors and needs no branch.
            if (IsBoardEmpty())
            {
                CreateNewBranch(BranchType.Left, putTile.GetConnector(TileConnectorType.Left));
                CreateNewBranch(BranchType.Right, putTile.GetConnector(TileConnectorType.Right));

                SetCentric(putTile);
                if (CheckSpinner(putTile))
                {
                    SetSpinner(putTile);
                }
            }
            else if (onBranch != null)
            {
                // The spinner is joined by its connector facing the branch: Right for a Left
                // branch, Left for a Right branch, so the other side becomes the new tail. Since
                // it is a double, both values match the tail.
                if (CheckSpinner(putTile))
                {
                    SetSpinner(putTile);

                    switch (onBranch.Type)
                    {
                        case BranchType.Left:
                            onBranch.AddTile(putTile.GetConnector(TileConnectorType.Right),
                                             putTile.GetConnector(TileConnectorType.Left));
                            break;
                        case BranchType.Right:
                            onBranch.AddTile(putTile.GetConnector(TileConnectorType.Left),
                                             putTile.GetConnector(TileConnectorType.Right));
                            break;
                    }
                }
                else
                {
                    // Other tiles let the branch pick whichever connector matches its tail value.
                    onBranch.AddTile(putTile);
                }
            }
            else
            {
                throw new GameLogicException("Branch wasn't found!");
            }

            // if spinner exists we have to create top and buttom branches
            if (Spinner != null && FindBranch(BranchType.Top) == null)
            {
                bool hasLeftTile = (Spinner.GetConnector(TileConnectorType.Left).Connected != null);
                bool hasRightTile = (Spinner.GetConnector(TileConnectorType.Right).Connected != null);
                if (hasLeftTile && hasRightTile)
                {
                    CreateNewBranch(BranchType.Top, Spinner.GetConnector(TileConnectorType.Top));
                    CreateNewBranch(BranchType.Bottom, Spinner.GetConnector(TileConnectorType.Bottom));
                }
            }

            putTile.IsOnTable = true;
            TilesOnBoard += 1;

            Handler.OnPutTileOnBoard(putTile);
        }

        public TileConnector FindAnyTailForTile(Tile tile)
        {
            // Branches are searched in creation order (Left, Right, Top, Bottom), so the first
            // branch whose tail value the tile carries wins; null when none matches.
            var branch = Branches.Find(i => tile.HasConnectorWithValue(i.Tail.Value));
            if (branch != null)
            {
                return branch.Tail;
            }
            return null;
        }

        public List<TileConnector> GetTailConnectors()
        {
            return Branches.Select(i => i.Tail).ToList();
        }

        public List<int> GetTailConnectorValues()
        {
            return Branches.Select(i => i.Tail.Value).ToList();
        }

        public bool IsBoardEmpty()
        {
            return Branches.Count == 0;
        }

        private bool CheckSpinner(Tile tile)
        {
            // Only the first double can qualify, because Spinner stays set once assigned.
            return (IsSpinnerAllowed && Spinner == null && tile.IsDouble);
        }

        private void SetSpinner(Tile tile)
        {
            this.SetCentric(tile);
            tile.MakeSpinner();
            Spinner = tile;
            Handler.OnTileBecomesSpinner(tile);
        }

        private void SetCentric(Tile tile)
        {
            // Clears the old flag so at most one tile is marked centric.
            if (Centric != null)
            {
                Centric.IsCentric = false;
            }
            Centric = tile;
            Centric.IsCentric = true;
        }

        private void CreateNewBranch(BranchType type, TileConnector branchTailConnector)
        {
            var branch = new Branch(type, branchTailConnector);
            Branches.Add(branch);
        }

        private Branch FindBranch(BranchType type)
        {
            return Branches.Find(i => i.Type == type);
        }

        private Branch FindBranch(TileConnector tail)
        {
            if (tail == null)
            {
                throw new ArgumentException("Tail tile can't be null");
            }

            // Matches by reference to a branch's current tail, so a connector deeper in a branch
            // finds nothing.
            return Branches.Find(i => i.Tail == tail);
        }
    }
}
