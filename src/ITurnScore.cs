/*
 * A GameEvent contract that hands OnTurnScore a team, the contributing tiles and the score.
 */
using System.Collections.Generic;
using DominoLogic;

[GameEvent]
public interface ITurnScore
{
    void OnTurnScore(int team, IEnumerable<Tile> contributedTiles, int score);
}
