/*
 * Chooses the placement that leaves the player the most follow-up plays from the rest of their
 * hand. DecideInternal tries every playable tile against every board tail it matches and passes
 * each option to VerifyCandidate. VerifyCandidate scores the option and compares it with the best
 * so far, which is kept in the choosed fields. Ties favour doubles, then a higher FullValue. When
 * no option matches, the highest double or tile is played instead.
 */
using DominoLogic;
using System.Collections.Generic;

public class AiHardDrawBlock : AiBase
{
    /// <summary>
    /// This is the best tile's connector that stays free after placement, and its Parent is the
    /// tile to play.
    /// </summary>
    TileConnector choosedCandidate = null;
    TileConnector choosedTail = null;
    int choosedTileValue = 0;
    int choosedNextTurnQuantity = 0;

    public AiHardDrawBlock(GameMode mode, Player player) : base(mode, player)
    {
    }

    protected override AiDecision DecideInternal()
    {
        // The fields are reset so that a previous turn's best pick cannot carry into this
        // decision.
        choosedCandidate = null;
        choosedTail = null;
        choosedTileValue = 0;
        choosedNextTurnQuantity = 0;
        var playableTiles = Mode.GetPlayableTilesForTurn(Player);

        for (int i = 0; i < playableTiles.Count; i++)
        {
            var tile = playableTiles[i];
            var connector0 = tile.GetConnector(TileConnectorType.Left);
            var connector1 = tile.GetConnector(TileConnectorType.Right);
            var tails = Mode.Board.GetTailConnectors();

            foreach (var tail in tails)
            {
                // When the tail matches the left side, the right side stays open, so the right
                // connector is the one scored. A double matches on both sides and gets scored
                // twice with equal results.
                if (tail.Value == connector0.Value)
                {
                    VerifyCandidate(connector1, tail);
                }

                if (tail.Value == connector1.Value)
                {
                    VerifyCandidate(connector0,tail);
                }
            }
        }
        // This is reached when no playable tile's connector value equals any tail value.
        if (choosedCandidate == null)
        {
            var toPlay = Mode.GetHighestDoubleOrTile(Player);
            var tail = Mode.Board.FindAnyTailForTile(toPlay);
            return new AiDecision(toPlay, tail);
        }

        return new AiDecision(choosedCandidate.Parent, choosedTail);
    }

    private void VerifyCandidate(TileConnector candidate,TileConnector tail)
    {
        // The tails are copied to simulate the board after the move: the covered tail is removed
        // and the tile's free connector becomes a new tail. For example, with tails 3 and 5,
        // playing 3|6 on the 3 leaves tails 5 and 6.
        var tails = new List<TileConnector>(Mode.Board.GetTailConnectors());
        tails.Remove(tail);
        tails.Add(candidate);

        int nextTurnQuantity = 0;
        // For each remaining hand tile, every simulated tail it could join is counted, so a 5|6
        // against tails 5 and 6 adds 2. The tile being played is skipped.
        foreach (var item in Player.Hand)
        {
            if (item != candidate.Parent)
            {
                foreach (var t in tails)
                {
                    if (item.HasConnectorWithValue(t.Value))
                    {
                        nextTurnQuantity++;
                    }
                }
            }
        }

        // The first option seen is always taken, so later options have something to beat.
        if (choosedCandidate == null)
        {
            SetValues(candidate, tail,nextTurnQuantity, candidate.Parent.FullValue);
        }

        else
        {
            VerifyNextTurnQuantity(candidate, tail, nextTurnQuantity, candidate.Parent.FullValue);
        }

    }

    private void VerifyNextTurnQuantity(TileConnector candidate, TileConnector tail, int nextTurnQuantity, int tileValue)
    {
        // More follow-up plays replace the pick; ties go on to the double and value check.
        if (nextTurnQuantity > choosedNextTurnQuantity)
        {
            SetValues(candidate, tail, nextTurnQuantity, tileValue);
        }
        else if (nextTurnQuantity == choosedNextTurnQuantity)
        {
            VerifyDoubleTileValue(candidate, tail, nextTurnQuantity, tileValue);
        }
    }

    /// <summary>
    /// With equal follow-up counts, a double replaces a non-double pick. Otherwise the new option
    /// must match the current pick's doubleness and have a strictly higher FullValue, so equal
    /// values keep the earlier option.
    /// </summary>
    private void VerifyDoubleTileValue(TileConnector candidate, TileConnector tail, int nextTurnQuantity, int tileValue)
    {
        if (candidate.Parent.IsDouble)
        {
            if (!choosedCandidate.Parent.IsDouble)
            {
                SetValues(candidate, tail, nextTurnQuantity, tileValue);
            }
            else if (tileValue > choosedTileValue)
            {
                SetValues(candidate, tail, nextTurnQuantity, tileValue);
            }
        }
        else if(!choosedCandidate.Parent.IsDouble && tileValue > choosedTileValue)
        {
            SetValues(candidate, tail, nextTurnQuantity, tileValue);
        }
    }

    private void SetValues(TileConnector candidate, TileConnector tail, int nextTurnQuantity, int tileValue)
    {
        choosedTail = tail;
        choosedCandidate = candidate;
        choosedNextTurnQuantity = nextTurnQuantity;
        choosedTileValue = tileValue;
    }
}
