/*
 * A GameEvent contract that hands a DominoLogic Tile to OnPutTileOnBoard.
 */
using DominoLogic;

[GameEvent]
public interface IPutTileOnBoard
{
    void OnPutTileOnBoard(Tile tile);
}
