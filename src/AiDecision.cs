/*
 * Immutable pair of a chosen tile and the connector to play it on.
 */
using DominoLogic;

public class AiDecision
{
	public AiDecision(Tile tile, TileConnector tail)
	{
		Tile = tile;
		Tail = tail;
	}

	public Tile Tile { get; private set; }

	public TileConnector Tail { get; private set; }
}
