/*
 * Picks an All Fives move by scoring every way a playable tile can join a board tail, keeping the
 * best in the chosen* fields. DecideInternal resets those fields. For each playable tile and each
 * tail matching one of the tile's ends, it calls VerifyCandidate with the tile's other end.
 * VerifyCandidate works out the predicted turn score and how many follow-up matches the rest of
 * the hand would have. The Verify* chain breaks ties in order: higher turn score, then more
 * follow-up matches, then a double over a non-double, then higher FullValue.
 */
using DominoLogic;
using System.Collections.Generic;

public class AiHardAllFives : AiBase
{
    /// <summary>
    /// The end of the chosen tile that stays open after it is placed; its Parent is the tile that
    /// gets played.
    /// </summary>
    private TileConnector chosenCandidate;
    private TileConnector chosenTail;
    private int chosenTileValue;
    private int chosenTurnScore;
    private int chosenNextTurnQuantity;
    private GameModeAllFives modeAllFives;

    public AiHardAllFives(GameMode mode, Player player)
        : base(mode, player)
    {
        modeAllFives = (GameModeAllFives)mode;
    }

    protected override AiDecision DecideInternal()
    {
        // Reset so nothing from an earlier decision is compared with this turn's candidates.
        chosenCandidate = null;
        chosenTail = null;
        chosenTileValue = 0;
        chosenTurnScore = 0;
        chosenNextTurnQuantity = 0;

        List<Tile> tilesList = Mode.GetPlayableTilesForTurn(Player);
        foreach (Tile tile in tilesList)
        {
            TileConnector con1 = tile.GetConnector(TileConnectorType.Left);
            TileConnector con2 = tile.GetConnector(TileConnectorType.Right);
            foreach (TileConnector tail in Mode.Board.GetTailConnectors())
            {
                // Both ends are tested on their own, so a tile whose two ends match a tail is
                // verified once per end, each time with the opposite end as the new open
                // connector.
                if (tail.Value == con1.Value)
                {
                    VerifyCandidate(con2, tail);
                }
                if (tail.Value == con2.Value)
                {
                    VerifyCandidate(con1, tail);
                }
            }
        }

        // No tile-tail pair matched by value in the loop, so the first playable tile goes to
        // whatever tail FindAnyTailForTile returns.
        if (chosenCandidate == null)
        {
            Tile chosenTile = tilesList[0];
            chosenTail = Mode.Board.FindAnyTailForTile(chosenTile);
            return new AiDecision(chosenTile, chosenTail);
        }

        return new AiDecision(chosenCandidate.Parent, chosenTail);
    }

    private void VerifyCandidate(TileConnector candidate, TileConnector tail)
    {
        // A copy of the tails as they would be after this move: the covered tail is swapped for
        // the candidate's open end, and the board's own collection is left alone.
        List<TileConnector> tailList = new List<TileConnector>(Mode.Board.GetTailConnectors());
        tailList.Remove(tail); tailList.Add(candidate);
        int turnScore = modeAllFives.PredictScoreIfPutTileDividedBy5(tail, candidate.Parent);
        int nextTurnQuantity = 0;
        // Counts pairs, not tiles: a remaining tile that matches two predicted tails adds 2, and
        // two tails with the same value both count. The tile being played is skipped.
        foreach (Tile tile in Player.Hand)
        {
            if (tile != candidate.Parent)
            {
                foreach (TileConnector tailAux in tailList)
                {
                    if (tile.HasConnectorWithValue(tailAux.Value))
                    {
                        nextTurnQuantity++;
                    }
                }
            }
        }
        // The first candidate is always taken, whatever its score, so later ones have something to
        // be compared with.
        if (chosenCandidate == null)
        {
            SetValues(candidate, tail, nextTurnQuantity, turnScore, candidate.Parent.FullValue);
        }
        else
        {
            VerifyTurnScore(candidate, tail, nextTurnQuantity, turnScore, candidate.Parent.FullValue);
        }
    }

    private void SetValues(TileConnector candidate, TileConnector tail, int nextTurnQuantity, int turnScore, int tileValue)
    {
        chosenTail = tail;
        chosenCandidate = candidate;
        chosenNextTurnQuantity = nextTurnQuantity;
        chosenTileValue = tileValue;
        chosenTurnScore = turnScore;
    }

    private void VerifyTurnScore(TileConnector candidate, TileConnector tail, int nextTurnQuantity, int turnScore, int tileValue)
    {
        // Only a strictly higher score wins at once; a lower score is dropped without further
        // checks.
        if (turnScore > chosenTurnScore)
        {
            SetValues(candidate, tail, nextTurnQuantity, turnScore, tileValue);
        }
        else if(turnScore == chosenTurnScore)
        {
            VerifyNextTurnQuantity(candidate, tail, nextTurnQuantity, turnScore, tileValue);
        }
    }

    private void VerifyNextTurnQuantity(TileConnector candidate, TileConnector tail, int nextTurnQuantity, int turnScore, int tileValue)
    {
        // On an equal score, more follow-up matches win and fewer lose outright. An equal count
        // still has to pass the double and value check.
        if (nextTurnQuantity > chosenNextTurnQuantity)
        {
            SetValues(candidate, tail, nextTurnQuantity, turnScore, tileValue);
        }
        else if (nextTurnQuantity == chosenNextTurnQuantity)
        {
            VerifyDoubleTileValue(candidate, tail, nextTurnQuantity, turnScore, tileValue);
        }
    }

    /// <summary>
    /// Example: the chosen tile is a non-double with score 2, 3 matches and value 7. A double with
    /// the same 2 and 3 and value 4 replaces it. A later non-double with 2, 3 and value 10 does
    /// not, because a non-double never displaces a chosen double.
    /// </summary>
    private void VerifyDoubleTileValue(TileConnector candidate, TileConnector tail, int nextTurnQuantity, int turnScore, int tileValue)
    {
        if (candidate.Parent.IsDouble)
        {
            if (!chosenCandidate.Parent.IsDouble)
            {
                SetValues(candidate, tail, nextTurnQuantity, turnScore, tileValue);
            }
            else if (tileValue > chosenTileValue)
            {
                SetValues(candidate, tail, nextTurnQuantity, turnScore, tileValue);
            }
        }
        else if (!chosenCandidate.Parent.IsDouble)
        {
            if (tileValue > chosenTileValue)
            {
                SetValues(candidate, tail, nextTurnQuantity, turnScore, tileValue);
            }
        }
    }
}
