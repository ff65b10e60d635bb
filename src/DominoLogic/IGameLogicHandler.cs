using System.Collections.Generic;

namespace DominoLogic {
    /// <summary>
    /// Receives what the rules do; GameController implements it.
    /// </summary>
    public interface IGameLogicHandler {
        void OnMatchStart();
        void OnMatchFinish(int betterTeam);
        /// <summary>
        /// reason tells whether a hand emptied or the score goal was reached.
        /// </summary>
        void OnGameFinish(int winningTeam, GameFinishedReason reason);
        void OnTakeTileFromHand(Player player, Tile tile);
        void OnTakeTileFromBoneyard(Player player, Tile tile);
        void OnPutTileOnBoard(Tile tile);
        void OnTileBecomesSpinner(Tile tile);
        void OnNextTurn(Player prevPlayer, Player nextPlayer);
        void OnTurnScore(int team, IEnumerable<Tile> contributedTiles, int score);
    }
}
