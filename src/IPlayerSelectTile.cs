/*
 * A GameEvent contract that hands a DominoLogic Tile to OnPlayerSelectTile.
 */
using DominoLogic;

[GameEvent]
public interface IPlayerSelectTile
{
    void OnPlayerSelectTile(Tile tile);
}
