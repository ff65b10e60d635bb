/*
 * GameMode with no overrides, so the base turn, pass and scoring rules apply unchanged.
 */
using DominoLogic;

namespace DominoLogic {
    public class GameModeDraw : GameMode {
        public GameModeDraw(IGameLogicHandler handler) : base(handler) {

        }

    }
}
