/*
 * Chooses an All Fives move by predicted turn score alone, with a simpler tie-break than the hard
 * AI. DecideInternal tries each playable tile against each tail matching one of its ends, passing
 * the opposite end to VerifyCandidate. The first candidate is accepted outright; later ones
 * replace it only through VerifyTurnScore. If nothing matched, the first playable tile goes to any
 * tail the board finds for it.
 */
using DominoLogic;
using System.Collections.Generic;

public class AiNormalAllFives : AiBase
{
    private TileConnector chosenCandidate;
    private TileConnector chosenTail;
    private int chosenTurnScore;
    private GameModeAllFives modeAllFives;

    public AiNormalAllFives(GameMode mode, Player player)
        : base(mode, player)
    {
        modeAllFives = (GameModeAllFives)mode;
    }

    protected override AiDecision DecideInternal()
    {
        // Cleared for each decision so the previous turn's pick is never compared.
        chosenCandidate = null;
        chosenTail = null;
        chosenTurnScore = 0;

        List<Tile> tilesList = Mode.GetPlayableTilesForTurn(Player);
        foreach (Tile tile in tilesList)
        {
            TileConnector con1 = tile.GetConnector(TileConnectorType.Left);
            TileConnector con2 = tile.GetConnector(TileConnectorType.Right);
            foreach (TileConnector tail in Mode.Board.GetTailConnectors())
            {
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
        int turnScore = modeAllFives.PredictScoreIfPutTileDividedBy5(tail, candidate.Parent);
        if (chosenCandidate == null)
        {
            SetValues(candidate, tail, turnScore);
        }
        else
        {
            VerifyTurnScore(candidate, tail, turnScore);
        }
    }

    private void VerifyTurnScore(TileConnector candidate, TileConnector tail, int turnScore)
    {
        if (turnScore > chosenTurnScore)
        {
            SetValues(candidate, tail, turnScore);
        }
        else if (turnScore == chosenTurnScore && candidate.Parent.IsDouble && !chosenCandidate.Parent.IsDouble)
        {
            SetValues(candidate, tail, turnScore);
        }
    }

    private void SetValues(TileConnector candidate, TileConnector tail, int turnScore)
    {
        chosenTail = tail;
        chosenCandidate = candidate;
        chosenTurnScore = turnScore;
    }
}
