/*
 * Plays the highest-valued playable double when there is one, otherwise the playable tile with the
 * highest FullValue, on any tail that accepts it.
 */
using DominoLogic;

public class AiNormalDrawBlock : AiBase
{
    public AiNormalDrawBlock(GameMode mode, Player player) : base(mode, player)
    {
    }

    protected override AiDecision DecideInternal()
    {
        int highestTileValue = 0;
        int highestDoubleValue = 0;
        Tile toPlay = null;
        Tile highestDouble = null;
        var playableTiles = Mode.GetPlayableTilesForTurn(Player);
        for (int i = 0; i < playableTiles.Count; i++)
        {
            var tile = playableTiles[i];
            int value = tile.FullValue;
            // The >= lets later tiles win ties, so the last of several equal values is kept; for
            // example, values 7, 9, 9 select the second 9.
            if (value >= highestTileValue)
            {
                highestTileValue = value;
                toPlay = tile;
            }

            if (tile.IsDouble && value >= highestDoubleValue)
            {
                highestDouble = tile;
                highestDoubleValue = value;
            }
        }
        Tile finalTile = null;

        // A double is preferred even over a higher-valued non-double, so a 2|2 beats a 6|5.
        if (highestDouble != null)
        {
            finalTile = highestDouble;
        }
        else
        {
            finalTile = toPlay;
        }

        var tail = Mode.Board.FindAnyTailForTile(finalTile);
        return new AiDecision(finalTile, tail);
    }
}
