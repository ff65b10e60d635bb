/*
 * Picks the first playable double, or else the first playable tile, and places it on whichever
 * board tail accepts it.
 */
using DominoLogic;

public class AiEasy : AiBase
{
    public AiEasy(GameMode mode, Player player) : base(mode, player)
    {
    }

    protected override AiDecision DecideInternal()
    {
        Tile toPlay = null;
        var playableTiles = Mode.GetPlayableTilesForTurn(Player);
        // Find yields null when no double is playable.
        var firstDouble = playableTiles.Find(i => i.IsDouble);
        if (firstDouble != null)
        {
            toPlay = firstDouble;
        }
        else
        {
            toPlay = playableTiles[0];
        }

        var tail = Mode.Board.FindAnyTailForTile(toPlay);
        return new AiDecision(toPlay, tail);
    }
}
